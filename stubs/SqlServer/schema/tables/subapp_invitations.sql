-- Requests to make a profile (profileid) a sub-app of a parent profile; status 'Pending', then 'Accepted' or 'Rejected'.
create table subapp_invitations (
    invitationid serial primary key,
    parentprofileid int not null,
    profileid int not null,
    notes text,
    status varchar(50) not null default 'Pending',
    userid int,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
