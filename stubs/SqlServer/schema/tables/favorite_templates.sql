-- A user's favourite templates (templateid: a bulletin template's id, of the kind moduletype).
create table favorite_templates (
    favoriteid serial primary key,
    profileid int,
    userid int not null,
    templateid int not null,
    moduletype varchar(100),
    modifieduser int,
    createddate timestamp not null default now()
);
