-- Images of an album: imgname the uploaded file's name, imguniquename the stored file's, shown in the order orderno.
create table gallery_images (
    imgid serial primary key,
    albumid int not null,
    imgname varchar(500),
    imguniquename varchar(500),
    imgcaption varchar(2000),
    orderno int not null default 0,
    userid int,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
