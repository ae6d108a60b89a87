-- Add-ons (search cities and industries) bought with an order (orderid, a profile_orders row); searchupdated once
-- the cities, states and zip codes are set on the buyer's profile.
create table addon_transactions (
    transid serial primary key,
    orderid int,
    userid int,
    profileid int,
    cities text,
    states text,
    categories text,
    categorieids text,
    cityamount int not null default 0,
    cityprice varchar(100),
    industryamount int not null default 0,
    industryprice varchar(100),
    citycount int not null default 0,
    industrycount int not null default 0,
    searchcity_state text,
    zipcodes text,
    searchupdated boolean not null default false,
    createdate timestamp not null default now()
);
