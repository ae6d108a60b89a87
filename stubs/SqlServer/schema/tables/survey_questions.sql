-- Questions of surveys; questiontype is a question_types id.
create table survey_questions (
    question_id serial primary key,
    surveyid int not null,
    questiontext text,
    questiontype int,
    userid int,
    isrequired boolean not null default false,
    error_message varchar(1000),
    answers_checktype varchar(100),
    answers_checkcount int not null default 0,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
