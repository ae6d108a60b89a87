-- Zip codes of cities; reference data that no DAL method writes.
create table zip_codes (
    id serial primary key,
    zipcode varchar(20) not null,
    cityname varchar(200) not null,
    statename varchar(200) not null
);

insert into zip_codes (zipcode, cityname, statename) values
    ('62701', 'Springfield', 'Illinois'), ('62702', 'Springfield', 'Illinois'), ('62703', 'Springfield', 'Illinois'),
    ('73301', 'Austin', 'Texas'), ('78701', 'Austin', 'Texas'), ('43004', 'Columbus', 'Ohio'), ('43085', 'Columbus', 'Ohio');
