-- Categories of bulletin templates by vertical (iscontentmodule: for content add-on items); reference data that no DAL method writes.
create table bulletin_categories (
    categoryid serial primary key,
    categoryname varchar(200) not null,
    vertical_name varchar(100) not null,
    iscontentmodule boolean not null default false,
    orderno int not null default 0
);

insert into bulletin_categories (categoryname, vertical_name, iscontentmodule, orderno) values
    ('Crime Alert', 'Police', false, 1),
    ('Community Event', 'Police', false, 2),
    ('Safety Tips', 'Police', true, 3),
    ('School Closing', 'School', false, 1),
    ('Newsletter', 'School', true, 2);
