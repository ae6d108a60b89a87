-- A client's request for the content of a branded app order (brandedapp_orderid, its apporderstatusid in
-- branded_app_order_statuses), with the admins' notes on each field; apporderstatusid the request's stage (of
-- branded_app_statuses), requestaction what the last save did.
create table branded_app_requests (
    brandedapp_requestid serial primary key,
    brandedapp_orderid int,
    userid int,
    profileid int,
    logo varchar(1000),
    appicon varchar(1000),
    appdescription text,
    splashcotent text,
    appshortdescription varchar(1000),
    appkeywords varchar(1000),
    appupdate text,
    apporderstatusid int,
    assigned_cs int,
    appstoreicon varchar(1000),
    printableappstoreicon varchar(1000),
    appdisplayname varchar(500),
    backgroundicon varchar(1000),
    requestaction varchar(100),
    logonotes text,
    appnamenotes text,
    splashnotes text,
    shortdescnotes text,
    descnotes text,
    keywordsnotes text,
    appupdatenotes text,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
