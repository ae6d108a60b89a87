-- Campaigns of a user's email (emailid, the sent email message): one row a campaign, its id the SchHisID;
-- contactcount and emailcount its size.
create table email_schedule_histories (
    schhisid serial primary key,
    profileid int,
    userid int,
    contactcount int not null default 0,
    emailcount int not null default 0,
    emailid int,
    sentflag int not null default 0,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
