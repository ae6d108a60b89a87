-- The forms a domain offers for custom add-ons; reference data that no DAL method writes.
create table custom_forms (
    formid serial primary key,
    domainname varchar(200) not null,
    formname varchar(500) not null,
    description text,
    orderno int not null default 0
);

insert into custom_forms (domainname, formname, description, orderno)
select d, v.formname, v.description, v.orderno
from (values ('example.com'), ('example.org')) as s(d),
     (values ('Contact Form', 'Name, email and a message', 1), ('Incident Report', 'What happened, where and when', 2),
             ('Volunteer Sign-up', 'Name, phone and available days', 3)) as v(formname, description, orderno);
