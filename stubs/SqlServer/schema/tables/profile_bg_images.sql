-- A profile's background image (one row a profile): whether it is shown (isactive) and when it last changed.
create table profile_bg_images (
    id serial primary key,
    profileid int not null unique,
    isactive boolean not null default true,
    modifieduser int,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
