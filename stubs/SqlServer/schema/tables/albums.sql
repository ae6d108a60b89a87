-- Photo albums of a profile (pid) by gallery type ('Gallery', 'FanPage'); isroot marks the type's default album.
create table albums (
    albumid serial primary key,
    pid int not null,
    userid int,
    albumname varchar(500),
    albumuniquename varchar(500),
    gallerytype varchar(100) not null,
    isroot boolean not null default false,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
