-- Banner ads a profile shows in its app (in the order orderno, for adtimespan); issponsor for a sponsor's ad (userid
-- the sponsor), isadmob where an ad network's ad takes the place; isactive until deleted.
create table banner_ads (
    banneradid serial primary key,
    profileid int not null,
    userid int,
    hyperlinkurl varchar(2000),
    orderno int not null default 0,
    adtimespan varchar(100),
    isappdisplay boolean not null default false,
    issponsor boolean not null default false,
    isadmob boolean not null default false,
    isactive boolean not null default true,
    createduser int,
    createddate timestamp not null default now(),
    modifieduser int,
    modifieddate timestamp
);
