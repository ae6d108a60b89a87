-- Users of the admin panel (userid: the admin who created the account).
create table admin_users (
    adminuserid serial primary key,
    firstname varchar(200),
    lastname varchar(200),
    username varchar(200) not null,
    password varchar(200),
    userid int,
    isactive boolean not null default true,
    createddate timestamp not null default now()
);
