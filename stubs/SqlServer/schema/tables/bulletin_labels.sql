-- Labels of the fields of bulletins (name: the field); reference data that no DAL method writes.
create table bulletin_labels (
    labelid serial primary key,
    name varchar(200) not null,
    labeltext varchar(500) not null,
    orderno int not null default 0
);

insert into bulletin_labels (name, labeltext, orderno) values
    ('CaseNumber', 'Case Number', 1), ('IncidentDate', 'Date of Incident', 2), ('Location', 'Location', 3),
    ('Suspect', 'Suspect Description', 4), ('ContactOfficer', 'Contact Officer', 5);
