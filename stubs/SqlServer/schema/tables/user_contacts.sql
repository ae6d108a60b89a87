-- A user's contacts (contactgroupname: the group the contact is in, by name).
create table user_contacts (
    contactid serial primary key,
    userid int not null,
    firstname varchar(200),
    lastname varchar(200),
    email varchar(200),
    address varchar(1000),
    city varchar(200),
    state varchar(200),
    zipcode varchar(20),
    phone varchar(50),
    mobile varchar(50),
    fax varchar(50),
    companyname varchar(500),
    sourcetype varchar(100),
    contactgroupname varchar(500),
    importdate timestamp,
    createddate timestamp not null default now()
);
