-- Payment cards of profiles with their billing names and addresses (isdefault: the card in use); suborderid the
-- order (order_details) paid with it; paymentprofileid and customersubscriptionid the payment gateway's ids.
-- The CVV is not stored.
create table payment_cards (
    id serial primary key,
    profileid int not null,
    suborderid int,
    cc_number varchar(50),
    expiration_month int,
    expiration_year int,
    card_type varchar(50),
    isdefault boolean not null default false,
    firstname varchar(200),
    lastname varchar(200),
    address1 varchar(500),
    address2 varchar(500),
    city varchar(200),
    state varchar(200),
    country varchar(200),
    zipcode varchar(20),
    paymentprofileid bigint,
    customersubscriptionid bigint,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
