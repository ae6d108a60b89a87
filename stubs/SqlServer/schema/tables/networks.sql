-- Networks a user can belong to (users.networkid); reference data that no DAL method writes.
create table networks (
    nid serial primary key,
    networkname varchar(500) not null,
    networkurl varchar(1000),
    isactive boolean not null default true
);

insert into networks (networkname, networkurl) values
    ('Sample Network', 'www.example.com'), ('Sample Partner Network', 'www.example.org');
