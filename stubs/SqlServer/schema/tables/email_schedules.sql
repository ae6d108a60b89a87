-- Sendings of a campaign (schhisid) of an email (emailid): one row a day's batch of addresses (emails), its id
-- the SchID; sendflag 1 once sent.
create table email_schedules (
    schid serial primary key,
    profileid int,
    userid int,
    subject varchar(1000),
    emails text,
    message text,
    sendingdate timestamp,
    sendflag int not null default 0,
    isattachment boolean not null default false,
    attachment varchar(1000),
    schhisid int,
    emailid int,
    schduledate timestamp,
    iscancelled boolean not null default false,
    createddate timestamp not null default now()
);
