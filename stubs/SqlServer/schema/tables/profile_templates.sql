-- Designs a profile page can take, by name; reference data that no DAL method writes.
create table profile_templates (
    templateid serial primary key,
    templatename varchar(200) not null,
    templatepath varchar(1000),
    thumbnailpath varchar(1000),
    isactive boolean not null default true
);

insert into profile_templates (templatename, templatepath, thumbnailpath) values
    ('Classic', '/Templates/Classic/index.html', '/Templates/Classic/thumb.png'),
    ('Modern', '/Templates/Modern/index.html', '/Templates/Modern/thumb.png'),
    ('Simple', '/Templates/Simple/index.html', '/Templates/Simple/thumb.png');
