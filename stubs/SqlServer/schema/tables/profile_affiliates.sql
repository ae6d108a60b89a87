-- A profile's affiliates: affiliateid is the affiliated business's profile id.
create table profile_affiliates (
    profile_affiliate_id serial primary key,
    profileid int not null,
    affiliateid int not null,
    userid int,
    uniqueid varchar(100),
    isnew boolean not null default true,
    createddate timestamp not null default now()
);
