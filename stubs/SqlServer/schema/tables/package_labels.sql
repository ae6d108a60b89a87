-- Packages of several tools (package_number as users pick it) with their labels; reference data that no DAL method writes.
create table package_labels (
    package_number int primary key,
    label varchar(200) not null,
    description varchar(1000),
    discount numeric(5, 2) not null default 0
);

insert into package_labels (package_number, label, description, discount) values
    (1, 'Starter', 'Website, updates and coupons', 0), (2, 'Business', 'Starter with calendars and auto send', 10),
    (3, 'Complete', 'Every tool with phone support', 20);
