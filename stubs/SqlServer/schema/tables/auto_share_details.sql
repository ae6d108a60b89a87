-- Content (contenttype, contentid) to share, or shared, on a user's social medium (mediatype): sendstatus 0 waits,
-- 1 sent; statusflag the share's state the user set.
create table auto_share_details (
    id serial primary key,
    userid int,
    contenttype varchar(100),
    contentid int,
    contenttitle varchar(1000),
    mediatype varchar(50),
    sendstatus int not null default 0,
    senddate timestamp,
    statusflag int not null default 0,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
