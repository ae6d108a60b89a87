-- Errors the site logged (logtype: the kind; projectsource: which project sent it).
create table error_logs (
    errorlogid serial primary key,
    logtype varchar(100),
    pagename varchar(500),
    methodname varchar(500),
    message text,
    stacktrace text,
    innerexception text,
    data text,
    projectsource varchar(100),
    createddate timestamp not null default now()
);
