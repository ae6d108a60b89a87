-- A user's settings of the mobile app, one row a setting.
create table mobile_settings (
    id serial primary key,
    user_id int not null,
    m_settingid int not null,
    m_settingvalue varchar(4000),
    enablemobileapp boolean not null default false,
    emergency_number varchar(50),
    alternatephone varchar(50),
    modifieddate timestamp not null default now()
);
