-- Images of a profile's image library; isdeleted once removed (by modifieduser).
create table user_profile_images (
    imageid serial primary key,
    profileid int not null,
    userid int,
    createduser int,
    imagepath varchar(1000),
    imagename varchar(500),
    imagedimension varchar(100),
    isdeleted boolean not null default false,
    modifieduser int,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
