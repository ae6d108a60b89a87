-- Reseller codes of business profiles.
create table reseller_codes (
    id serial primary key,
    profileid int,
    userid int,
    resellercode varchar(100),
    createddate timestamp not null default now()
);
