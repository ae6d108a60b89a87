-- Ready-made message texts of a profile (cuserid/cdate: created by and on, muserid/mdate: last changed); isdeleted once removed.
create table canned_messages (
    cannedmessageid serial primary key,
    profileid int not null,
    userid int,
    messagetext text,
    cuserid int,
    muserid int,
    cdate timestamp not null default now(),
    mdate timestamp,
    isdeleted boolean not null default false
);
