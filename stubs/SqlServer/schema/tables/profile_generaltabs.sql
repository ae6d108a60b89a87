-- A profile's general-tab members: generaltabid is the member business's profile id.
create table profile_generaltabs (
    profile_generaltab_id serial primary key,
    profileid int not null,
    generaltabid int not null,
    userid int,
    gtabunique varchar(100),
    createddate timestamp not null default now()
);
