-- The agency that takes the calls of each kind of caller (callertype); profileid null: shared by every profile. Reference data that no DAL method writes.
create table caller_agencies (
    agencyid serial primary key,
    profileid int,
    callertype varchar(100) not null,
    agencyname varchar(500) not null,
    phone varchar(50)
);

insert into caller_agencies (callertype, agencyname, phone) values
    ('Police', 'City Police Department', '555-0100'), ('Fire', 'County Fire Rescue', '555-0200'), ('Medical', 'Emergency Medical Services', '555-0300');
