-- Email messages a user sends to addresses (toemails); the emailid of their campaigns (email_schedule_histories).
create table email_messages (
    emailid serial primary key,
    userid int,
    profileid int,
    toemails text,
    subject varchar(1000),
    message text,
    sentdate timestamp,
    attachment varchar(1000),
    createddate timestamp not null default now()
);
