-- Opens of a profile's app (recorded by the app, no DAL method): one row an open.
create table app_opens (
    id serial primary key,
    profileid int not null,
    deviceid varchar(500),
    devicetype varchar(50),
    createddate timestamp not null default now()
);
