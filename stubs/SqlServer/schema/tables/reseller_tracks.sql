-- Visits that came through a reseller code: one row a click.
create table reseller_tracks (
    trackid serial primary key,
    visitorip varchar(100),
    sessionid varchar(200),
    resellercode varchar(100),
    clickeddate timestamp
);
