-- People a profile invites to one of its private app buttons (usermoduleid).
create table private_module_invitees (
    contactid serial primary key,
    profileid int,
    usermoduleid int,
    firstname varchar(200),
    lastname varchar(200),
    emailid varchar(200),
    buttontype varchar(100),
    isactive boolean not null default true,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
