-- Webinars the site schedules (systemscheduledid); reference data that no DAL method writes.
create table system_webinars (
    systemscheduledid serial primary key,
    title varchar(500) not null,
    description text,
    presenter varchar(200),
    scheduleddate timestamp not null,
    durationminutes int not null default 60,
    joinurl varchar(1000),
    isactive boolean not null default true
);

insert into system_webinars (title, description, presenter, scheduleddate, durationminutes, joinurl) values
    ('Getting Started', 'A tour of the site for new members', 'Sample Presenter', '2030-01-15 10:00', 45, 'https://www.example.com/webinars/1'),
    ('Growing Your Audience', 'Campaigns, alerts and app buttons', 'Sample Presenter', '2030-02-12 15:00', 60, 'https://www.example.com/webinars/2');
