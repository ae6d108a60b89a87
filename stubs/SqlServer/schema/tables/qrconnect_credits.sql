-- A profile's credits of private QR connect: totalcredits bought, usedcredits used of them.
create table qrconnect_credits (
    id serial primary key,
    profileid int not null,
    totalcredits int not null default 0,
    usedcredits int not null default 0,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
