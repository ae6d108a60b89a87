-- A profile's saved display settings of a page (pagetype: Dashboard, CampaignList, ...), of one app button where set.
create table user_customize_settings (
    customizesettingsid serial primary key,
    profileid int not null,
    userid int,
    pagetype varchar(100),
    xmlvalue text,
    usermoduleid int,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
