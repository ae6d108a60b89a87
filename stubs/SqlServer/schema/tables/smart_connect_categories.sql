-- Categories of the messages (call_addons_history) of a profile's app button (usermoduleid); rows without a profile are
-- the defaults a site (domainname) gives every button.
create table smart_connect_categories (
    categoryid serial primary key,
    categoryname varchar(200) not null,
    description text,
    usermoduleid int,
    profileid int,
    userid int,
    catetype varchar(50),
    domainname varchar(200),
    createddate timestamp not null default now(),
    modifieddate timestamp
);

insert into smart_connect_categories (categoryname, description, catetype, domainname) values
    ('General', 'Messages not filed elsewhere', 'Default', 'example.com'),
    ('General', 'Messages not filed elsewhere', 'Default', 'example.org');
