-- A profile's categories of web links (web_links.weblinkcatid).
create table weblink_categories (
    weblinkcatid serial primary key,
    profileid int not null,
    userid int,
    catname varchar(500),
    createddate timestamp not null default now(),
    modifieddate timestamp
);
