-- What a user used of the day's sending limits: one row a user and day.
create table user_contact_usage (
    id serial primary key,
    userid int not null,
    profileid int,
    usagedate date not null,
    affiliateusage int not null default 0,
    associateusage int not null default 0,
    couponusage int not null default 0,
    messageusage int not null default 0,
    emailusage int not null default 0,
    newsletterusage int not null default 0,
    businessupdateusage int not null default 0,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
