-- Silent pushes that tell a profile's app to refresh content (contenttype, contenttype_id) after an action
-- (actiontype); sent_flag once the sending service sent it.
create table silent_push_messages (
    id serial primary key,
    profile_id int not null,
    publish_date timestamp,
    sent_flag boolean not null default false,
    contenttype_id int,
    contenttype varchar(100),
    actiontype varchar(100),
    createddate timestamp not null default now()
);
