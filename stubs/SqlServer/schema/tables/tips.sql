-- Tips a business profile publishes.
create table tips (
    tipid serial primary key,
    profile_id int not null,
    userid int,
    tiptitle varchar(500),
    tipdescription text,
    isactive boolean not null default true,
    createddate timestamp not null default now()
);
