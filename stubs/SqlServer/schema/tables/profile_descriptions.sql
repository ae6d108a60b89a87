-- The "about the business" details of a profile: one row a profile.
create table profile_descriptions (
    id serial primary key,
    profile_id int not null,
    business_duration varchar(200),
    no_of_emp int,
    local_memberships text,
    business_description text,
    product_description text,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
