-- Email campaigns of a business update: one row a scheduled sending (its id is the SchID / SchHisID).
create table business_update_schedules (
    schid serial primary key,
    businessupdateid int not null,
    senderprofileid int,
    senderuserid int,
    businessupdatesubject varchar(1000),
    receiveremailid text,
    sendingdate timestamp,
    scheduledate timestamp,
    sentflag int not null default 0,
    istoday boolean not null default false,
    contactuschecked boolean not null default false,
    shareupdate varchar(1000),
    verticalid int,
    iscancelled boolean not null default false,
    totalcount int,
    selectedcount int,
    sentdate timestamp,
    createduser int,
    createddate timestamp not null default now(),
    modifieduser int,
    modifieddate timestamp
);
