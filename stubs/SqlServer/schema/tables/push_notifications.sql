-- Push notifications a profile sends to its app's users (about content: contenttype, contentid); sentflag once sent.
create table push_notifications (
    pushnotifyid serial primary key,
    profileid int not null,
    userid int,
    title varchar(500),
    message text,
    contenttype varchar(100),
    contentid int,
    sentflag boolean not null default false,
    senddate timestamp,
    createddate timestamp not null default now()
);
