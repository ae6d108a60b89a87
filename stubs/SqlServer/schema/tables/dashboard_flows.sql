-- How far a user (userid) has gone through the dashboard's guided flow (type: the step), as each signed-in user
-- (loggeduser) sees it.
create table dashboard_flows (
    id serial primary key,
    userid int not null,
    loggeduser int not null,
    type int not null default 0,
    createddate timestamp not null default now(),
    modifieddate timestamp
);
