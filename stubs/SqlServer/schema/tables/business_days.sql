-- A profile's business days and opening times: one row a day (day, e.g. 'Monday'); ttype the kind of timing.
create table business_days (
    id serial primary key,
    profileid int not null,
    userid int,
    calendarid int,
    day varchar(50),
    starttime varchar(50),
    endtime varchar(50),
    isactive boolean not null default true,
    ttype int not null default 0,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
