-- Opens of a campaign's mail (tracked as CommonDAL's UpdateUserTracking sends them): schhisid is the campaign of
-- the kind emailtype: 'BusinessUpdate' (a business_update_schedules row) or 'Bulletin' (a bulletin_schedules row)
-- or 'Email' (an email_schedule_histories row).
create table email_opens (
    id serial primary key,
    schhisid int not null,
    emailtype varchar(50),
    countrycode varchar(20),
    countryname varchar(200),
    cityname varchar(200),
    regioncode varchar(20),
    regionname varchar(200),
    zipcode varchar(20),
    latitude varchar(50),
    longitude varchar(50),
    ipaddress varchar(100),
    browser varchar(500),
    -- An 'Email' open (BusinessDAL's email tracking): its sending (email_schedules.schid), receiver and view count.
    schid int,
    profileid int,
    email_id varchar(200),
    address varchar(1000),
    view_count int not null default 0,
    optout boolean not null default false,
    createddate timestamp not null default now()
);
