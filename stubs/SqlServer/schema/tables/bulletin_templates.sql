-- Bulletin templates by category and vertical (isblank: a vertical's blank template, of no category); reference data that no DAL method writes.
create table bulletin_templates (
    template_bid serial primary key,
    categoryid int,
    vertical_name varchar(100) not null,
    bulletin_title varchar(1000) not null,
    bulletin_html text,
    bulletin_xml text,
    thumbnail varchar(1000),
    isblank boolean not null default false,
    orderno int not null default 0
);

insert into bulletin_templates (categoryid, vertical_name, bulletin_title, bulletin_html, bulletin_xml, thumbnail, isblank, orderno)
select c.categoryid, c.vertical_name, v.title, '<div>' || v.title || '</div>', '<Bulletin><Title>' || v.title || '</Title></Bulletin>',
    '/Images/Templates/' || v.thumb || '.png', false, v.orderno
from (values ('Crime Alert', 'Wanted Person', 'wanted', 1), ('Crime Alert', 'Stolen Vehicle', 'vehicle', 2),
             ('Community Event', 'Town Meeting', 'meeting', 1), ('Safety Tips', 'Home Safety', 'home', 1),
             ('School Closing', 'Snow Day', 'snow', 1)) as v(category, title, thumb, orderno)
join bulletin_categories c on c.categoryname = v.category;

-- Each vertical's blank template.
insert into bulletin_templates (vertical_name, bulletin_title, bulletin_html, bulletin_xml, thumbnail, isblank)
select distinct vertical_name, 'Blank', '<div></div>', '<Bulletin />', '/Images/Templates/blank.png', true from bulletin_categories;
