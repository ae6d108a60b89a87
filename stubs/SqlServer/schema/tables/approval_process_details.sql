-- Steps of the approval of content (a survey, business update, event, custom item or bulletin: the id of its kind,
-- idtype): the step (hdnprocess), its remarks and publish date, and who took it (uid, initials, userid).
create table approval_process_details (
    id serial primary key,
    remarks text,
    publish_date timestamp,
    uid int,
    initials varchar(50),
    userid int,
    surveyid int,
    hdnprocess varchar(100),
    idtype varchar(100),
    businessupdateid int,
    eventid int,
    customid int,
    calendertype varchar(100),
    bulletinid int,
    createddate timestamp not null default now()
);
