-- Help videos of a site (domainname), by kind (videotype); isliteversion: made for the lite version. Reference data
-- that no DAL method writes.
create table help_videos (
    help_id serial primary key,
    help_name varchar(500) not null,
    description text,
    videopath varchar(1000) not null,
    thumbnail varchar(1000),
    videotype varchar(100),
    domainname varchar(200) not null,
    isliteversion boolean not null default false,
    orderno int not null default 0,
    isactive boolean not null default true
);

insert into help_videos (help_name, description, videopath, thumbnail, videotype, domainname, isliteversion, orderno)
select v.name, v.name || ' step by step', '/Videos/' || v.file || '.mp4', '/Videos/Thumbs/' || v.file || '.png', v.type, d, v.lite, v.orderno
from (values ('example.com'), ('example.org')) as s(d),
     (values ('Getting Started', 'getting-started', 'Intro', true, 1), ('Adding App Buttons', 'app-buttons', 'Intro', true, 2),
             ('Creating a Bulletin', 'create-bulletin', 'Bulletins', false, 3), ('Scheduling a Campaign', 'schedule-campaign', 'Campaigns', false, 4))
     as v(name, file, type, lite, orderno);
