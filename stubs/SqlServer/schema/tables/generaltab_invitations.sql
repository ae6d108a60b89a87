-- Invitations a profile sends from its general tab; sendto is the invitee's email.
create table generaltab_invitations (
    invitationid serial primary key,
    profileid int not null,
    sendto varchar(200),
    subject varchar(500),
    message text,
    buzname varchar(500),
    memberid int,
    userid int,
    uniqueid varchar(100),
    status varchar(50),
    receiveprofileid int,
    createddate timestamp not null default now()
);
