-- Officers by region (region_name) and kind (officertype); reference data that no DAL method writes.
create table officers (
    officerid serial primary key,
    profileid int,
    region_name varchar(200) not null,
    officername varchar(200) not null,
    officertype varchar(200),
    email varchar(200),
    phone varchar(50)
);

insert into officers (region_name, officername, officertype, email, phone) values
    ('North District', 'Sgt. Dana Cole', 'Sergeant', 'dcole@example.com', '555-0110'),
    ('North District', 'Ofc. Lee Park', 'Patrol Officer', 'lpark@example.com', '555-0111'),
    ('South District', 'Det. Ray Moss', 'Detective', 'rmoss@example.com', '555-0120');
