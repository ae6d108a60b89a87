-- Reviews of business profiles.
create table profile_reviews (
    reviewid serial primary key,
    profileid int not null,
    userid int,
    rating int,
    title varchar(500),
    review text,
    isactive boolean not null default true,
    createddate timestamp not null default now()
);
