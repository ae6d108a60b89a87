-- The app buttons a domain offers (isdefault: given to every new profile of the domain); reference data that no DAL method writes.
create table default_app_buttons (
    defaultbuttonid serial primary key,
    domainname varchar(200) not null,
    buttontype varchar(100) not null,
    moduleid int not null,
    tabname varchar(500),
    appicon varchar(1000),
    manageurl varchar(1000),
    isdefault boolean not null default false,
    orderno int not null default 0
);

insert into default_app_buttons (domainname, buttontype, moduleid, tabname, appicon, manageurl, isdefault, orderno)
select d, v.buttontype, v.moduleid, v.tabname, '/Images/Icons/' || v.icon || '.png', '/Manage/' || v.buttontype || '.aspx', v.isdefault, v.orderno
from (values ('example.com'), ('example.org')) as s(d),
     (values ('Bulletins', 1, 'Bulletins', 'bulletins', true, 1), ('Calendar', 2, 'Events', 'calendar', true, 2),
             ('CustomModule', 3, 'Custom', 'custom', false, 3), ('PrivateCall', 4, 'Private Call', 'privatecall', false, 4),
             ('PublicCall', 5, 'Public Call', 'publiccall', false, 5), ('Survey', 6, 'Surveys', 'survey', false, 6))
     as v(buttontype, moduleid, tabname, icon, isdefault, orderno);
