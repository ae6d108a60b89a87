-- Kinds of business a profile can be (business_profiles.businesstype); reference data that no DAL method writes.
create table business_types (
    businesstypeid serial primary key,
    businesstype varchar(200) not null,
    isactive boolean not null default true
);

insert into business_types (businesstype) values ('Retail'), ('Restaurant'), ('Services'), ('Nonprofit'), ('Government');
