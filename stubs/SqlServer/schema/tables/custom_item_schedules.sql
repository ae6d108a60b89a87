-- Email campaigns of a custom add-on item: one row a scheduled sending (its id is the SchID / SchHisID).
create table custom_item_schedules (
    schid serial primary key,
    customid int not null,
    senderprofileid int,
    senderuserid int,
    schdulebulletinsubject varchar(1000),
    receiveremailid text,
    sendingdate timestamp,
    scheduledate timestamp,
    sentflag int not null default 0,
    istoday boolean not null default false,
    group_id varchar(1000),
    contactuschecked boolean not null default false,
    sharebulletin varchar(1000),
    verticalid int,
    storelinkschecked boolean not null default false,
    iscancelled boolean not null default false,
    createddate timestamp not null default now()
);
