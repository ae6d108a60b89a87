-- Answers of respondents (one device a respondent) to survey questions: a chosen option or a text.
create table survey_answers (
    answerid serial primary key,
    surveyid int not null,
    question_id int not null,
    optionid int,
    answer_text text,
    deviceid varchar(200),
    devicetype varchar(50),
    createddate timestamp not null default now()
);
