-- Groups of the contacts of a call app button (usermoduleid).
create table call_index_groups (
    groupid serial primary key,
    usermoduleid int,
    profileid int,
    userid int,
    groupname varchar(500),
    groupdescription text,
    isactive boolean not null default true,
    isdeleted boolean not null default false,
    createduser int,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
