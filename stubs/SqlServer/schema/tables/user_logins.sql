-- A user's sign-ins: one row a session, the dates and times as the site sent them; logoutdate set at sign-out.
create table user_logins (
    trackid serial primary key,
    user_id int not null,
    ipaddress varchar(100),
    logindate varchar(50),
    logintime varchar(50),
    logoutdate varchar(50),
    logouttime varchar(50),
    status int,
    browser varchar(200),
    browserversion varchar(100),
    createddate timestamp not null default now()
);
