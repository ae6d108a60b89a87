-- Email addresses a user gathers for a mailing list before saving them as contacts.
create table temp_mailing_lists (
    id serial primary key,
    userid int not null,
    mailing_emailid varchar(200),
    createddate timestamp not null default now()
);
