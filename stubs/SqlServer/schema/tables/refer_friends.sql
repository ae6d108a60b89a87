-- Friends a profile has referred by email.
create table refer_friends (
    refer_id serial primary key,
    profileid int not null,
    email varchar(200),
    createddate timestamp not null default now()
);
