-- The items a site (domainname) suggests for a new call add-on of a kind (moduletype, a button type); reference data
-- that no DAL method writes.
create table call_module_default_items (
    itemid serial primary key,
    domainname varchar(200) not null,
    moduletype varchar(100) not null,
    title varchar(1000) not null,
    imageurls text,
    description text,
    orderno int not null default 0
);

insert into call_module_default_items (domainname, moduletype, title, imageurls, description, orderno)
select d, v.module, v.title, '/Images/System/' || v.file || '.png', v.description, v.orderno
from (values ('example.com'), ('example.org')) as s(d),
     (values ('PublicCall', 'Report an Incident', 'report', 'Tell us what happened and where', 1),
             ('PublicCall', 'Send a Tip', 'tip', 'Share what you know', 2),
             ('PrivateCall', 'I Need Help', 'help', 'Alert the team now', 1),
             ('PrivateCall', 'Check In', 'checkin', 'Let the team know you are safe', 2)) as v(module, title, file, description, orderno);
