-- Links of the site's menu by vertical: top links (parentid null) and their children; a link shows from package
-- packagenumber up, in the lite version only where isliteversion. Reference data that no DAL method writes.
create table menu_links (
    menuid serial primary key,
    parentid int,
    menuname varchar(200) not null,
    menuurl varchar(1000),
    packagenumber int not null default 1,
    isliteversion boolean not null default false,
    vertical_name varchar(100) not null,
    orderno int not null default 0,
    isactive boolean not null default true
);

insert into menu_links (menuid, parentid, menuname, menuurl, packagenumber, isliteversion, vertical_name, orderno) values
    (1, null, 'Dashboard', '/Dashboard.aspx', 1, true, 'Police', 1),
    (2, null, 'Content', '/Content.aspx', 1, true, 'Police', 2),
    (3, 2, 'Bulletins', '/Bulletins.aspx', 1, true, 'Police', 1),
    (4, 2, 'Updates', '/Updates.aspx', 2, false, 'Police', 2),
    (5, null, 'Reports', '/Reports.aspx', 2, false, 'Police', 3),
    (6, null, 'Dashboard', '/Dashboard.aspx', 1, true, 'School', 1),
    (7, null, 'Calendar', '/Calendar.aspx', 1, false, 'School', 2);
select setval('menu_links_menuid_seq', 7);
