-- Facebook pages of a linked account: userid is the Facebook profile id, profileid the app profile.
create table facebook_pages (
    id serial primary key,
    pageid varchar(100),
    pagename varchar(500),
    userid varchar(100),
    pagetoken varchar(2000),
    isdefault boolean not null default false,
    profileid int,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
