-- Which call_index_contacts are in which call_index_groups.
create table call_index_group_contacts (
    assign_group_contact_id serial primary key,
    groupid int not null,
    contactid int not null,
    createddate timestamp not null default now()
);
