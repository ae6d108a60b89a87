-- Facebook accounts linked to an app profile (appprofileid); profileid is the Facebook profile id.
create table facebook_profiles (
    id serial primary key,
    appprofileid int,
    appuserid int,
    createduserid int,
    username varchar(500),
    profileid varchar(100),
    usertoken varchar(2000),
    apptoken varchar(2000),
    isautoshare boolean not null default false,
    isdefault boolean not null default false,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
