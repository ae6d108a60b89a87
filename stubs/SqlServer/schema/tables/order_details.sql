-- Items profiles ordered (orderdetailsid, the order's id): the subscription (subscription_id, of the type
-- subscriptiontype_id) or package bought, its amounts and dates; sub_sid the order renewed, requestedsubapps the
-- sub-apps bought, parentorderdetailsid the order an add-on belongs to.
create table order_details (
    orderdetailsid serial primary key,
    profileid int not null,
    userid int,
    subscriptiontype_id int,
    subscription_id int,
    total_amount numeric(12, 2),
    discount_amount numeric(12, 2),
    billable_amount numeric(12, 2),
    created_date timestamp not null default now(),
    create_user int,
    start_date timestamp,
    renewal_date timestamp,
    request_type int,
    sub_sid int,
    requestedsubapps int,
    subscription_period int,
    discount_code varchar(100),
    renewal_cost numeric(12, 2),
    renewal_lifetime boolean not null default false,
    promocodeid int,
    salescode varchar(100),
    quantity int not null default 1,
    packageid int,
    parentorderdetailsid int
);
