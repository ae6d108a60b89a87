-- Downloads of a profile's app (recorded by the app, no DAL method): one row a device.
create table app_downloads (
    id serial primary key,
    profileid int not null,
    deviceid varchar(500),
    devicetype varchar(50),
    createddate timestamp not null default now()
);
