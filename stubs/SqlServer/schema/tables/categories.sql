-- Categories of businesses; reference data that no DAL method writes.
create table categories (
    categoryid serial primary key,
    categoryname varchar(200) not null,
    parentid int,
    isactive boolean not null default true
);

insert into categories (categoryname) values
    ('Restaurants'), ('Retail'), ('Health'), ('Education'), ('Services'), ('Government');

-- Industries: the subcategories of the main categories.
insert into categories (categoryname, parentid)
select v.name, c.categoryid from (values ('Bakeries', 'Restaurants'), ('Pharmacies', 'Health'))
    as v(name, parent) join categories c on c.categoryname = v.parent;
