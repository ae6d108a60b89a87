-- States and their postal codes; reference data that no DAL method writes.
create table states (
    state_id serial primary key,
    state_name varchar(200) not null,
    state_code varchar(10) not null,
    country varchar(10) not null default 'US'
);

insert into states (state_name, state_code) values
    ('Alabama', 'AL'), ('California', 'CA'), ('Florida', 'FL'), ('Georgia', 'GA'), ('Illinois', 'IL'),
    ('New York', 'NY'), ('Ohio', 'OH'), ('Pennsylvania', 'PA'), ('Texas', 'TX'), ('Washington', 'WA');
