-- The tabs a page (pageno) offers, with their default names and order; reference data that no DAL method writes.
create table master_tabs (
    mastertabid serial primary key,
    pageno varchar(100) not null,
    tabno int not null,
    tabname varchar(200) not null,
    tabid varchar(100),
    orderno int not null default 0,
    domainname varchar(200) -- the site offering the tab; null: every site
);

insert into master_tabs (pageno, tabno, tabname, tabid, orderno) values
    ('Profile', 1, 'About Us', 'tabAbout', 1), ('Profile', 2, 'Updates', 'tabUpdates', 2),
    ('Profile', 3, 'Coupons', 'tabCoupons', 3), ('Profile', 4, 'Photos', 'tabPhotos', 4),
    ('Profile', 5, 'Contact Us', 'tabContact', 5),
    ('App', 1, 'Home', 'tabHome', 1), ('App', 2, 'Events', 'tabEvents', 2), ('App', 3, 'Contact Us', 'tabContact', 3);
