-- Notes the admins write on a branded app order (editbranedapp_id, its apporderstatusid).
create table branded_app_desk_notes (
    noteid serial primary key,
    editbranedapp_id int not null,
    notes text,
    notes_by varchar(200),
    adminusername varchar(200),
    createddate timestamp not null default now()
);
