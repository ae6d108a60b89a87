-- Photos of a profile's gallery; photo_prime_flag marks its primary photo.
create table profile_photos (
    profile_photo_id serial primary key,
    profileid int not null,
    photo_prime_flag boolean not null default false,
    imagedesc varchar(2000),
    image_orderno numeric(10, 2) not null default 0,
    createddate timestamp not null default now(),
    modifieduser int,
    modifieddate timestamp
);

-- Sample photos of a made-up profile: no DAL method adds photos.
insert into profile_photos (profileid, imagedesc, image_orderno) values
    (990001, 'Front view', 1), (990001, 'Inside', 2), (990001, 'Team', 3);
