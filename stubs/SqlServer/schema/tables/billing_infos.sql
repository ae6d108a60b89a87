-- The name, email (mailid) and address a user's invoices for a profile are made out to.
create table billing_infos (
    billinginfoid serial primary key,
    userid int,
    profileid int,
    addressid int,
    name varchar(200),
    lastname varchar(200),
    mailid varchar(200),
    address1 varchar(500),
    address2 varchar(500),
    citycapital varchar(200),
    city varchar(200),
    zipcode varchar(20),
    createddate timestamp not null default now(),
    modifieddate timestamp
);
