-- Discount codes; a code applies while active and not past its expiry date, to the plan priceplan (any where null).
create table discounts (
    discountid serial primary key,
    disccode varchar(100) not null,
    discamount numeric(12, 2) not null default 0,
    discpercent numeric(5, 2) not null default 0,
    expirydate date,
    isactive boolean not null default true,
    createddate timestamp not null default now(),
    priceplan varchar(200)
);
