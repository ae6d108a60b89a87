-- Which tools a profile's dashboard shows (one row a profile).
create table dashboard_settings (
    settingsid serial primary key,
    profileid int not null,
    iswebsite boolean not null default false,
    isflyers boolean not null default false,
    isupdate boolean not null default false,
    iscoupon boolean not null default false,
    iseventcalendar boolean not null default false,
    isautosend boolean not null default false,
    isappointments boolean not null default false,
    issocialmedia boolean not null default false,
    iscontacts boolean not null default false,
    isreports boolean not null default false,
    ismedia boolean not null default false,
    isupgrades boolean not null default false,
    ismessages boolean not null default false,
    ismobileapp boolean not null default false,
    isbulletins boolean not null default false,
    modifieduser int,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
