-- The tabs a profile's page shows (one row a tab number), in the order orderno.
create table profile_tabs (
    id serial primary key,
    profileid int not null,
    tabno int not null,
    tabname varchar(200),
    tabid varchar(100),
    orderno int not null default 0,
    modifieduser int,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
