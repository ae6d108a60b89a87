-- SMS messages profiles bought (smsquantity of the kind smstype) with an order (orderdetailsid).
create table sms_addons (
    id serial primary key,
    profileid int not null,
    orderdetailsid int,
    smstype varchar(100),
    smsquantity int not null default 0,
    cuserid int,
    createddate timestamp not null default now()
);
