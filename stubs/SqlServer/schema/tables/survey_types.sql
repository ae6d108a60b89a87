-- Types of surveys and the most questions a survey of each may have; reference data that no DAL method writes.
create table survey_types (
    surveytypeid serial primary key,
    surveytypename varchar(100) not null,
    maxquestions int not null
);

insert into survey_types (surveytypename, maxquestions) values ('Survey', 25), ('Poll', 1);
