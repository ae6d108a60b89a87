-- People registered for a site webinar (systemscheduledid, of system_webinars).
create table webinar_users (
    webinaruserid serial primary key,
    systemscheduledid int not null,
    emailaddress varchar(200) not null,
    firstname varchar(200),
    lastname varchar(200),
    phonenumber varchar(50),
    createddate timestamp not null default now()
);
