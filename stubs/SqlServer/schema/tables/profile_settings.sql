-- A profile's display settings: which details and tabs its page shows.
create table profile_settings (
    settingsid serial primary key,
    profileid int not null,
    addressflag boolean not null default true,
    cityflag boolean not null default true,
    stateflag boolean not null default true,
    zipflag boolean not null default true,
    contactflag boolean not null default true,
    faxflag boolean not null default true,
    reviewflag boolean not null default true,
    joinmailinglistflag boolean not null default true,
    generaltabflag boolean not null default true,
    tabname varchar(200),
    addldesc boolean not null default false,
    businessdays boolean not null default false,
    bgmplayerenabled boolean not null default false,
    bgmusicpalyonoff boolean not null default false,
    eventcal boolean not null default false,
    createddate timestamp not null default now(),
    modifieddate timestamp,
    joinmymailinglisttext text
);
