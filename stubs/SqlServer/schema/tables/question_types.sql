-- Types of survey questions by the name of the survey type (stype) they serve; reference data that no DAL method writes.
create table question_types (
    questiontypeid serial primary key,
    questiontypename varchar(100) not null,
    stype varchar(100) not null
);

insert into question_types (questiontypename, stype) values
    ('Single Choice', 'Survey'), ('Multiple Choice', 'Survey'), ('Text', 'Survey'), ('Rating', 'Survey'),
    ('Single Choice', 'Poll'), ('Multiple Choice', 'Poll');
