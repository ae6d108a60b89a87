-- Messages readers of a user's campaign mails (schid, of the kind emailtype) sent back through its contact form;
-- isread once the user has opened one.
create table email_contacts (
    contactid serial primary key,
    userid int not null,
    schid int,
    emailtype varchar(50),
    firstname varchar(200),
    lastname varchar(200),
    email varchar(200),
    address varchar(1000),
    phone varchar(50),
    description text,
    isread boolean not null default false,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
