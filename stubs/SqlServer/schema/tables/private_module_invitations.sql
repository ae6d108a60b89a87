-- Invitations to a profile's private app button (pid, usermoduleid): inviterid is the invitee (private_module_invitees.contactid).
create table private_module_invitations (
    invitationid serial primary key,
    inviterid int,
    pid int,
    usermoduleid int,
    buttontype varchar(100),
    status varchar(50),
    deviceid varchar(500),
    uniqueid varchar(200),
    otp varchar(50),
    devicetype varchar(50),
    mobilenumber varchar(50),
    isactive boolean not null default true,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
