-- Regions (of a kind, type) a profile's officers work in; profileid null: shared by every profile. Reference data that no DAL method writes.
create table regions (
    regionid serial primary key,
    profileid int,
    region_name varchar(200) not null,
    type varchar(100) not null
);

insert into regions (region_name, type) values
    ('North District', 'District'), ('South District', 'District'), ('Downtown Beat', 'Beat');
