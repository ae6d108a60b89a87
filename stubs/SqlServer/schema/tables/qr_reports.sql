-- Saved reports of an app button's messages (usermoduleid): categoryids the comma-separated categories they cover.
create table qr_reports (
    reportid serial primary key,
    profileid int,
    usermoduleid int not null,
    reportname varchar(500),
    categoryids varchar(1000),
    frequency varchar(50),
    isincludearchive boolean not null default false,
    isincludegraph boolean not null default false,
    isincludecolumns boolean not null default false,
    xmlvalue text,
    createduser int,
    modifieduser int,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
