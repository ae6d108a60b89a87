-- Messages of users; a reply points to the message it answers (parent_msg_id); deviceid the sending app's device.
create table messages (
    msg_id serial primary key,
    parent_msg_id int,
    userid int,
    profileid int,
    subject varchar(1000),
    message text,
    createddate timestamp not null default now(),
    deviceid varchar(200),
    -- A message app users sent through the app: its kind (moduletype: 'Newsletter', 'Tip'), sender (contactid) and state.
    moduletype varchar(100),
    contactid int,
    isread boolean not null default false,
    isarchive boolean not null default false,
    isblocked boolean not null default false
);
