-- Coupons a business profile offers; a coupon is active while isactive and not past its expiry date.
create table coupons (
    couponid serial primary key,
    profileid int not null,
    title varchar(500),
    description text,
    expirydate date,
    isactive boolean not null default true,
    createddate timestamp not null default now()
);
