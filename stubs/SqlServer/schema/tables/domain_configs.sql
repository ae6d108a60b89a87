-- Settings of a site (domainname), grouped by type; reference data that no DAL method writes.
create table domain_configs (
    configid serial primary key,
    domainname varchar(200) not null,
    type varchar(100) not null,
    configkey varchar(200) not null,
    configvalue varchar(2000)
);

insert into domain_configs (domainname, type, configkey, configvalue) values
    ('example.com', 'Email', 'FromAddress', 'noreply@example.com'),
    ('example.com', 'Email', 'SupportAddress', 'support@example.com'),
    ('example.com', 'App', 'AppName', 'Sample Safety App'),
    ('example.org', 'Email', 'FromAddress', 'noreply@example.org'),
    ('example.org', 'App', 'AppName', 'Sample School App');
