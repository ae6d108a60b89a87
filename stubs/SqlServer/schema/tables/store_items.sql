-- Items of the store by category and product type; quantity what one item gives (e.g. SMS messages). Reference data
-- that no DAL method writes.
create table store_items (
    itemid serial primary key,
    category varchar(100) not null,
    producttype varchar(100) not null,
    itemname varchar(500) not null,
    description text,
    price numeric(12, 2) not null default 0,
    quantity int not null default 1,
    orderno int not null default 0,
    isactive boolean not null default true,
    domainname varchar(200),
    packageid int
);

insert into store_items (category, producttype, itemname, description, price, quantity, orderno) values
    ('SMS', 'Addon', '500 SMS', 'Text messages for alerts', 25.00, 500, 1),
    ('SMS', 'Addon', '1000 SMS', 'Text messages for alerts', 45.00, 1000, 2),
    ('Apps', 'Addon', 'Sub-app', 'One more app under the profile', 10.00, 1, 1),
    ('Apps', 'Subscription', 'Branded App', 'The profile''s own app in the stores', 499.00, 1, 2),
    ('Storage', 'Addon', '1 GB Storage', 'Space for uploads', 5.00, 1, 1);

-- Items only a site (domainname) or a package (packageid) sells; the rows above are sold everywhere.
insert into store_items (category, producttype, itemname, description, price, quantity, orderno, domainname, packageid) values
    ('Storage', 'Addon', '10 GB Storage', 'Space for uploads', 30.00, 10, 2, 'example.com', 103);
