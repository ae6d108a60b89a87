-- Requests (RFPs) of profiles for a custom form of a kind (formtype).
create table rfp_requests (
    rfpid serial primary key,
    profileid int,
    userid int,
    formtype varchar(200),
    description text,
    remarks text,
    createddate timestamp not null default now()
);
