-- One-time codes sent to app users (a device: uniqueid) of a profile's app (pid, appid), with who they said they are.
create table otp_logs (
    otplogid serial primary key,
    otp varchar(50),
    pid int,
    appid int,
    uniqueid varchar(200),
    mobilenumber varchar(50),
    name varchar(200),
    emailid varchar(200),
    moduletype varchar(100),
    createddate timestamp not null default now()
);
