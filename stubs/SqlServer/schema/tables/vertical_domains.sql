-- The site (domainname) of each vertical in each country; reference data that no DAL method writes.
create table vertical_domains (
    domainid serial primary key,
    vertical_name varchar(100) not null,
    country varchar(100) not null,
    domainname varchar(200) not null,
    sitename varchar(500),
    supportemail varchar(200),
    isactive boolean not null default true
);

insert into vertical_domains (vertical_name, country, domainname, sitename, supportemail) values
    ('Police', 'US', 'example.com', 'Sample Safety Site', 'support@example.com'),
    ('School', 'US', 'example.org', 'Sample School Site', 'support@example.org'),
    ('Police', 'CA', 'example.net', 'Sample Safety Site North', 'support@example.net');
