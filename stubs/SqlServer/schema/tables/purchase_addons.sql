-- Add-ons bought for a profile, by kind (purchasetype: the app button type they give); cuserid the user who bought.
create table purchase_addons (
    id serial primary key,
    profileid int not null,
    userid int,
    cuserid int,
    purchasetype varchar(100),
    createddate timestamp not null default now()
);
