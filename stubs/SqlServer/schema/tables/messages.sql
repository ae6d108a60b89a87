-- Messages of users; a reply points to the message it answers (parent_msg_id).
create table messages (
    msg_id serial primary key,
    parent_msg_id int,
    userid int,
    profileid int,
    subject varchar(1000),
    message text,
    createddate timestamp not null default now()
);
