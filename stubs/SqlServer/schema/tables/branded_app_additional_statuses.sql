-- A further status (of branded_app_statuses) of a branded app order (brandedapp_orderid, its apporderstatusid), for the
-- client's request brandedapp_requestid.
create table branded_app_additional_statuses (
    id serial primary key,
    brandedapp_orderid int not null,
    brandedapp_requestid int not null default 0,
    statusid int not null,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
