-- Subscription plans by type; reference data that no DAL method writes.
create table subscriptions (
    subscriptionid serial primary key,
    subname varchar(200) not null,
    typeid int not null,
    price numeric(12, 2) not null default 0,
    period int not null default 12,
    description varchar(1000),
    isactive boolean not null default true
);

insert into subscriptions (subname, typeid, price, period) values
    ('Basic', 1, 0, 12), ('Standard', 1, 99, 12), ('Premium', 1, 199, 12), ('Monthly', 2, 15, 1);
