-- Add-ons a user bought for a profile: subsctype the subscription (item) bought, type its kind, in force until enddate;
-- isdashboardvideocheck once the user has seen the dashboard video.
create table user_subscriptions (
    usersubscriptionid serial primary key,
    profileid int,
    userid int not null,
    subscamount numeric(12, 2),
    discount numeric(12, 2),
    billableamount numeric(12, 2),
    subsctype int,
    subperiod int,
    purchageorderid int,
    ordertotal numeric(12, 2),
    orderbillableamt numeric(12, 2),
    type int,
    enddate timestamp,
    isdashboardvideocheck boolean not null default false,
    createddate timestamp not null default now()
);
