-- The buttons of a profile's mobile app navigation (one row a tab number), in the order orderno.
create table manage_buttons (
    id serial primary key,
    profileid int not null,
    tabno int not null,
    tabname varchar(200),
    tabid varchar(100),
    orderno int not null default 0,
    modifieduser int,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
