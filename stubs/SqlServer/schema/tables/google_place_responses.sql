-- Places a user picked from a place search (referencekey, referenceid: the place's keys there).
create table google_place_responses (
    id serial primary key,
    userid int not null,
    businessname varchar(500),
    address varchar(1000),
    city varchar(200),
    types varchar(1000),
    referencekey varchar(1000),
    referenceid varchar(500),
    createddate timestamp not null default now()
);
