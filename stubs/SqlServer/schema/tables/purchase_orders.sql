-- Orders of tool packages (the DAL's purchage orders): recorded as failed (isfailed) until the payment goes through.
create table purchase_orders (
    orderid serial primary key,
    profileid int,
    userid int,
    package int,
    emails int,
    isaccoutsetup boolean not null default false,
    iscampaignsetup boolean not null default false,
    totalamount numeric(12, 2),
    billableamount numeric(12, 2),
    discount numeric(12, 2),
    isfailed boolean not null default true,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
