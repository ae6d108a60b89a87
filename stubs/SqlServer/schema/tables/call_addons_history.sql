-- Calls app users made through call add-on items (customid): one row a call, with what the sender sent.
create table call_addons_history (
    calladdonshistoryid serial primary key,
    customid int,
    usermoduleid int,
    profileid int,
    appid int,
    uniqueid varchar(200),
    contactid int,
    name varchar(200),
    emailid varchar(200),
    mobilenumber varchar(50),
    message text,
    imageurls text,
    latitude varchar(50),
    longitude varchar(50),
    categoryid int,
    createddate timestamp not null default now(),
    isread boolean not null default false,
    isarchive boolean not null default false
);
