-- Web links that a business profile shows.
create table web_links (
    linkid serial primary key,
    profileid int not null,
    userid int,
    ltitle varchar(500),
    linkurl varchar(1000),
    weblinkcatid int,
    orderno int,
    isactive boolean not null default true,
    createddate timestamp not null default now()
);
