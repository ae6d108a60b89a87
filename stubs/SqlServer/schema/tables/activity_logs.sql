-- What users did on the site (description, and the page it leads to: navigationlink).
create table activity_logs (
    activityid serial primary key,
    description text,
    navigationlink varchar(2000),
    userid int,
    profileid int,
    createddate timestamp not null default now(),
    createdby int
);
