-- Views of business profiles, one row a visitor's session.
create table profile_stats (
    statid serial primary key,
    profileid int not null,
    ipaddress varchar(100),
    sesid varchar(200),
    vieweddate timestamp not null default now()
);
