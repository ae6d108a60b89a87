-- A user's downloads of the crisis log over a period.
create table crisis_log_downloads (
    id serial primary key,
    userid int not null,
    start_date timestamp,
    end_date timestamp,
    isactive boolean not null default true,
    createddate timestamp not null default now()
);
