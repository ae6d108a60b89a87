-- App senders (deviceid, the sending device) a profile blocked from reaching it through a module (moduletype);
-- userid the user who blocked them.
create table blocked_senders (
    id serial primary key,
    profileid int not null,
    deviceid varchar(200) not null,
    moduletype varchar(100),
    userid int,
    createddate timestamp not null default now()
);
