-- The images a site (domainname) offers for a kind of module (modulename, a button type); reference data that no
-- DAL method writes.
create table system_images (
    imageid serial primary key,
    modulename varchar(100) not null,
    domainname varchar(200) not null,
    imagepath varchar(1000) not null,
    imagename varchar(500),
    imagedimension varchar(100),
    orderno int not null default 0
);

insert into system_images (modulename, domainname, imagepath, imagename, imagedimension, orderno)
select v.module, d, '/Images/System/' || v.file || '.png', v.name, '120x120', v.orderno
from (values ('example.com'), ('example.org')) as s(d),
     (values ('PublicCall', 'report', 'Report', 1), ('PublicCall', 'tip', 'Tip', 2), ('PrivateCall', 'help', 'Help', 1),
             ('PrivateCall', 'checkin', 'Check In', 2)) as v(module, file, name, orderno);
