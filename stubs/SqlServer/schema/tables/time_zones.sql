-- Time zones a profile can pick (business_profiles.timezoneid); tzname is PostgreSQL's name of the zone.
-- Reference data that no DAL method writes.
create table time_zones (
    timezoneid serial primary key,
    timezonename varchar(200) not null,
    countryname varchar(200) not null,
    tzname varchar(100) not null
);

insert into time_zones (timezonename, countryname, tzname) values
    ('Eastern Time', 'US', 'America/New_York'), ('Central Time', 'US', 'America/Chicago'),
    ('Mountain Time', 'US', 'America/Denver'), ('Pacific Time', 'US', 'America/Los_Angeles'),
    ('Eastern Time', 'CA', 'America/Toronto');
