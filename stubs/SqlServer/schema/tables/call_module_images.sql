-- Images of an app button's (usermoduleid) image library; isdeleted once removed (by modifieduser).
create table call_module_images (
    imageid serial primary key,
    usermoduleid int not null,
    profileid int,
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
