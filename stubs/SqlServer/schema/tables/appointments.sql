-- Appointments visitors ask a profile for (self-schedules; schid the appointment's id): status 'Pending' until the
-- profile answers ('Declined').
create table appointments (
    schid serial primary key,
    profileid int,
    userid int,
    name varchar(200),
    email varchar(200),
    phone varchar(50),
    appointmentdate timestamp,
    status varchar(50) not null default 'Pending',
    createddate timestamp not null default now(),
    modifieddate timestamp
);
