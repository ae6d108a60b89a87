-- What a package (package_types) costs for a term of period months; reference data that no DAL method writes.
create table package_prices (
    priceid serial primary key,
    packageid int not null,
    period int not null,
    price numeric(12, 2) not null
);

insert into package_prices (packageid, period, price) values
    (101, 1, 9.00), (101, 12, 99.00), (102, 1, 19.00), (102, 12, 199.00), (103, 12, 299.00),
    (201, 12, 89.00), (202, 12, 179.00);
