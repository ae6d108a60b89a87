-- Submissions of a profile's site (unique_url) to a search engine or directory (engine_id); status 'Registered' once
-- listed there.
create table url_submissions (
    id serial primary key,
    profile_id int not null,
    engine_id int not null,
    status varchar(100),
    address varchar(1000),
    phone varchar(50),
    profilename varchar(500),
    profileurl varchar(1000),
    servicekeywords varchar(2000),
    unique_url varchar(1000),
    createddate timestamp not null default now(),
    modifieddate timestamp
);
