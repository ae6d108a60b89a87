-- A user's contact groups: cid the group's own id, contactgroupid its number among the user's groups.
-- Contacts are in a group by name (user_contacts.contactgroupname).
create table user_contact_groups (
    cid serial primary key,
    contactgroupid int,
    contactgroupname varchar(500) not null,
    userid int not null,
    discription text,
    grouptype varchar(100),
    usermoduleid int,
    systemgroup boolean not null default false,
    ismastergroup boolean not null default false,
    active_flag boolean not null default true,
    datecreated timestamp not null default now(),
    datemodified timestamp
);
