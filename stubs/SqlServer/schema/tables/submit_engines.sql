-- Search engines (category 1) and directories (category 2) a profile's site can be submitted to; status: active.
create table submit_engines (
    engine_id serial primary key,
    category int not null default 1,
    name varchar(500),
    url varchar(1000),
    logopath varchar(1000),
    pagerank int not null default 0,
    status boolean not null default true,
    createddate timestamp not null default now()
);
