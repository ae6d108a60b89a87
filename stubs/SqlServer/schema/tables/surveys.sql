-- Surveys of business profiles; userid is the owner, cuserid/createduserid/modifieduserid the acting users.
create table surveys (
    surveyid serial primary key,
    profileid int,
    userid int,
    name varchar(500),
    description text,
    surveytypeid int,
    thanksemsg varchar(2000),
    expiration_date timestamp,
    isprivate boolean not null default false,
    publish_date timestamp,
    published_by int,
    ispublished boolean not null default false,
    orderno int not null default 0,
    createduserid int,
    modifieduserid int,
    createddate timestamp not null default now(),
    modifieddate timestamp,
    shortenurl varchar(1000)
);
