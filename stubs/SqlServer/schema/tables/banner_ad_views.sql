-- Views of a profile's banner ads in its app (recorded by the app, no DAL method); isclick where the view was a click.
create table banner_ad_views (
    id serial primary key,
    profileid int not null,
    bannerid int not null,
    deviceid varchar(500),
    devicetype varchar(50),
    isclick boolean not null default false,
    createddate timestamp not null default now()
);
