-- Kinds of officers of a kind of department; profileid null: shared by every profile. Reference data that no DAL method writes.
create table officer_types (
    officertypeid serial primary key,
    profileid int,
    departmenttype varchar(100) not null,
    officertype varchar(200) not null,
    orderno int not null default 0
);

insert into officer_types (departmenttype, officertype, orderno) values
    ('Police', 'Patrol Officer', 1), ('Police', 'Sergeant', 2), ('Police', 'Detective', 3), ('Fire', 'Firefighter', 1);
