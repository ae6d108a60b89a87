-- Email alerts of users.
create table alerts (
    alert_id serial primary key,
    userid int,
    profileid int,
    email varchar(200),
    message text,
    createddate timestamp not null default now()
);
