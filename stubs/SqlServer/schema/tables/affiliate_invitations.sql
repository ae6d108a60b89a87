-- Invitations a profile sends to become its affiliate; sendto is the invitee's email.
create table affiliate_invitations (
    invitationid serial primary key,
    profileid int not null,
    receiveprofileid int,
    sendto varchar(200),
    userid int,
    uniqueid varchar(100),
    status varchar(50),
    createddate timestamp not null default now()
);
