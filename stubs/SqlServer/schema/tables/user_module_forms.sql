-- Forms (custom_forms.formid) bought for an app button (usermoduleid); isactivated: in use.
create table user_module_forms (
    id serial primary key,
    formid int not null,
    usermoduleid int not null,
    moduleid int,
    isactivated boolean not null default false,
    createduser int,
    createddate timestamp not null default now(),
    modifydate timestamp
);
