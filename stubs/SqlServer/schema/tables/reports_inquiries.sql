-- People (a name and an email) who asked for reports.
create table reports_inquiries (
    inquiryid serial primary key,
    name varchar(200),
    email varchar(200),
    createddate timestamp not null default now()
);
