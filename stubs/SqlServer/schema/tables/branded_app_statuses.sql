-- The stages of a branded app order's process, each listed under a tab (tabtype) of the admin's page; reference data
-- that no DAL method writes.
create table branded_app_statuses (
    statusid int primary key,
    statusname varchar(200) not null,
    tabtype int not null,
    orderno int not null default 0
);

insert into branded_app_statuses (statusid, statusname, tabtype, orderno) values
    (1, 'New Order', 1, 1), (2, 'Assets Received', 1, 2), (3, 'In Design', 1, 3), (4, 'Submitted to Stores', 1, 4),
    (5, 'Published', 2, 5), (6, 'Update Requested', 2, 6), (7, 'On Hold', 3, 7), (8, 'Cancelled', 3, 8);
