-- Mails of a campaign that bounced (recorded by the mail sending, no DAL method): schhisid is the campaign of
-- the kind emailtype, as in email_opens.
create table email_bounces (
    id serial primary key,
    schhisid int not null,
    emailtype varchar(50),
    email varchar(200),
    reason text,
    createddate timestamp not null default now()
);
