-- The answer options of survey questions.
create table question_options (
    optionid serial primary key,
    question_id int not null,
    surveyid int,
    answer_option varchar(2000),
    order_no int not null default 0,
    userid int,
    createddate timestamp not null default now()
);
