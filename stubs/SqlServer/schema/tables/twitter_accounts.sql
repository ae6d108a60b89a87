-- A user's linked Twitter account (one a user).
create table twitter_accounts (
    id serial primary key,
    accesstoken varchar(2000),
    pin varchar(100),
    twittername varchar(500),
    isautopost boolean not null default false,
    userid int,
    profileid int,
    createduserid int,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
