-- Countries; reference data that no DAL method writes.
create table countries (
    countryid serial primary key,
    countryname varchar(200) not null,
    countrycode varchar(10) not null
);

insert into countries (countryname, countrycode) values ('United States', 'US'), ('Canada', 'CA'), ('Mexico', 'MX');
