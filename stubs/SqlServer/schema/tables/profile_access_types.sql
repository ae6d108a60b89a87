-- Messages a profile shows for a kind of access (messagetype) to its app.
create table profile_access_types (
    id serial primary key,
    message text,
    messagetype varchar(100),
    userid int,
    profileid int not null,
    createduser int,
    createddate timestamp not null default now()
);
