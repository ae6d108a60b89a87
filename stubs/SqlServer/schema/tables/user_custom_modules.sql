-- A profile's app buttons (add-ons): usermoduleid is the button's id (the CustomModuleId / UMID of the DAL);
-- moduleid the kind of module, buttontype its name (e.g. 'CustomModule', 'PrivateCall', 'PublicCall').
create table user_custom_modules (
    usermoduleid serial primary key,
    profileid int,
    userid int,
    moduleid int,
    defaultbuttonid int,
    appicon varchar(1000),
    tabname varchar(500),
    buttontype varchar(100),
    purchasetype varchar(100),
    manageurl varchar(1000),
    ishaschilds boolean not null default false,
    accesstype varchar(100),
    orderdetailsid int,
    isactive boolean not null default true,
    isvisible boolean not null default true,
    orderno int not null default 0,
    expireddate timestamp,
    createduser int,
    createddate timestamp not null default now(),
    modifieduser int,
    modifydate timestamp,
    displayordertype int
);
