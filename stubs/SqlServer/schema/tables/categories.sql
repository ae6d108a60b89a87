-- Categories of businesses; reference data that no DAL method writes.
create table categories (
    categoryid serial primary key,
    categoryname varchar(200) not null,
    parentid int,
    isactive boolean not null default true
);

insert into categories (categoryname) values
    ('Restaurants'), ('Retail'), ('Health'), ('Education'), ('Services'), ('Government');
