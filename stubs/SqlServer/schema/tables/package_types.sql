-- The packages a site (domainname) sells; reference data that no DAL method writes.
create table package_types (
    packageid int primary key,
    domainname varchar(200) not null,
    description varchar(500) not null,
    orderno int not null default 0
);

insert into package_types (packageid, domainname, description, orderno) values
    (101, 'example.com', 'Starter', 1), (102, 'example.com', 'Standard', 2), (103, 'example.com', 'Premium', 3),
    (201, 'example.org', 'Starter', 1), (202, 'example.org', 'Standard', 2);
