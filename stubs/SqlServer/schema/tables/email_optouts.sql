-- Addresses that opted out of a user's emails: of one campaign (schhisid, of kind emailtype), or of all (schhisid null).
create table email_optouts (
    id serial primary key,
    userid int not null,
    useremail varchar(200) not null,
    schhisid int,
    emailtype varchar(50),
    createddate timestamp not null default now()
);
