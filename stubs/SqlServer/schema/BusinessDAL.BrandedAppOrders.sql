-- Procedures of src/BusinessDAL.BrandedAppOrders.cs.

create function usp_getorderdetailsbyorderid(p_orderid int)
returns setof order_details language sql as $$
    select * from order_details where orderdetailsid = p_orderid
$$;

-- Sets the subscription period (months) of the profile's order.
create function usp_updateorderdetails(p_profileid int, p_userid int, p_orderid int, p_subperiod int)
returns void language sql as $$
    update order_details set subscription_period = p_subperiod where orderdetailsid = p_orderid and profileid = p_profileid
$$;

-- The profiles' requests for custom forms, newest first, with the profile's name.
create function usp_getall_rfprequests()
returns table (rfpid int, profileid int, userid int, formtype varchar, description text, remarks text,
    createddate timestamp, profilename varchar, email varchar) language sql as $$
    select r.rfpid, r.profileid, r.userid, r.formtype, r.description, r.remarks, r.createddate, b.profilename, b.email
    from rfp_requests r left join business_profiles b on b.profileid = r.profileid
    order by r.createddate desc, r.rfpid desc
$$;

create function usp_getrfp_customdetailsbyid(p_rfpid int)
returns table (rfpid int, profileid int, userid int, formtype varchar, description text, remarks text,
    createddate timestamp, profilename varchar, email varchar) language sql as $$
    select * from usp_getall_rfprequests() r where r.rfpid = p_rfpid
$$;

-- 1 where an admin user has the user name, else 0.
create function checkadminusernameandpassword(p_username varchar)
returns table (userexists int) language sql as $$
    select (exists (select 1 from admin_users where lower(username) = lower(p_username)))::int
$$;

-- Adds an admin user; @UserID is the admin who creates it.
create function usp_newadminuserinsertion(p_username varchar, p_userid int, p_firstname varchar default null,
    p_lastname varchar default null, p_password varchar default null)
returns void language sql as $$
    insert into admin_users (firstname, lastname, username, password, userid)
    values (p_firstname, p_lastname, p_username, p_password, p_userid)
$$;

create function usp_getbrandedappprocessallstatus()
returns setof branded_app_statuses language sql as $$
    select * from branded_app_statuses order by orderno, statusid
$$;

-- Branded app orders with their status, tab, profile, vertical, the assigned admin and the latest additional status.
create view branded_app_order_list as
    select s.*, st.statusname, st.tabtype, b.profilename, u.vertical, a.username as assignedcsname,
        x.statusid as additionalstatusid, xs.statusname as additionalstatusname
    from branded_app_order_statuses s
    left join branded_app_statuses st on st.statusid = s.statusid
    left join business_profiles b on b.profileid = s.profileid
    left join users u on u.userid = s.userid
    left join admin_users a on a.adminuserid = s.assigned_cs
    left join lateral (select t.statusid from branded_app_additional_statuses t where t.brandedapp_orderid = s.apporderstatusid
                       order by coalesce(t.modifieddate, t.createddate) desc, t.id desc limit 1) x on true
    left join branded_app_statuses xs on xs.statusid = x.statusid;

-- Saves the order's process record: the record @AppOrderStatusID, else the order's record, else a new one (as a new
-- order). A value not sent keeps the stored one.
create function usp_insert_update_brandedapporderstatus(p_apporderid int, p_userid int, p_profileid int,
    p_apporderstatusid int, p_assigned_cs int, p_logo varchar default null, p_appicon varchar default null,
    p_appdescription varchar default null, p_splashcotent varchar default null,
    p_appshortdescription varchar default null, p_appkeywords varchar default null, p_ios_url varchar default null,
    p_android_url varchar default null, p_windows_url varchar default null, p_website_url varchar default null,
    p_appstoreicon varchar default null, p_printableappstoreicon varchar default null,
    p_appdisplayname varchar default null, p_backgroundicon varchar default null,
    p_qrcode_store_url varchar default null)
returns void language plpgsql as $$
declare
    v_id int;
begin
    select s.apporderstatusid into v_id from branded_app_order_statuses s
    where (p_apporderstatusid > 0 and s.apporderstatusid = p_apporderstatusid)
       or (p_apporderid > 0 and s.apporderid = p_apporderid)
    order by (s.apporderstatusid = p_apporderstatusid) desc limit 1;
    if v_id is null then
        insert into branded_app_order_statuses (apporderid, userid, profileid, logo, appicon, appdescription,
            splashcotent, appshortdescription, appkeywords, ios_url, android_url, windows_url, website_url, assigned_cs,
            appstoreicon, printableappstoreicon, appdisplayname, backgroundicon, qrcode_store_url)
        values (p_apporderid, p_userid, p_profileid, p_logo, p_appicon, p_appdescription, p_splashcotent,
            p_appshortdescription, p_appkeywords, p_ios_url, p_android_url, p_windows_url, p_website_url, p_assigned_cs,
            p_appstoreicon, p_printableappstoreicon, p_appdisplayname, p_backgroundicon, p_qrcode_store_url);
    else
        update branded_app_order_statuses s
        set apporderid = p_apporderid, userid = p_userid, profileid = p_profileid, logo = coalesce(p_logo, s.logo),
            appicon = coalesce(p_appicon, s.appicon), appdescription = coalesce(p_appdescription, s.appdescription),
            splashcotent = coalesce(p_splashcotent, s.splashcotent),
            appshortdescription = coalesce(p_appshortdescription, s.appshortdescription),
            appkeywords = coalesce(p_appkeywords, s.appkeywords), ios_url = coalesce(p_ios_url, s.ios_url),
            android_url = coalesce(p_android_url, s.android_url), windows_url = coalesce(p_windows_url, s.windows_url),
            website_url = coalesce(p_website_url, s.website_url), assigned_cs = coalesce(p_assigned_cs, s.assigned_cs),
            appstoreicon = coalesce(p_appstoreicon, s.appstoreicon),
            printableappstoreicon = coalesce(p_printableappstoreicon, s.printableappstoreicon),
            appdisplayname = coalesce(p_appdisplayname, s.appdisplayname),
            backgroundicon = coalesce(p_backgroundicon, s.backgroundicon),
            qrcode_store_url = coalesce(p_qrcode_store_url, s.qrcode_store_url), modifieddate = now()
        where s.apporderstatusid = v_id;
    end if;
end
$$;

-- Replaces, on the order's record @BrandedApp_OrderId, each value whose flag is set.
create function usp_insert_update_checkedbrandedapporderstatus(p_chkreplaceappnamedata boolean,
    p_chkreplaceslashdata boolean, p_chkreplaceshortdescdata boolean, p_chkreplacedescdata boolean,
    p_chkreplacekeywordsdata boolean, p_chklogo boolean, p_chkappicon boolean, p_chkbackicon boolean,
    p_brandedapp_orderid int, p_chkreplaceappupdate boolean, p_appdescription varchar default null,
    p_splashcontent varchar default null, p_appshortdescription varchar default null, p_appkeywords varchar default null,
    p_appdisplayname varchar default null, p_logo varchar default null, p_app_icon varchar default null,
    p_backgroundicon varchar default null, p_appupdatenotes varchar default null)
returns void language sql as $$
    update branded_app_order_statuses s
    set appdisplayname = case when p_chkreplaceappnamedata then p_appdisplayname else s.appdisplayname end,
        splashcotent = case when p_chkreplaceslashdata then p_splashcontent else s.splashcotent end,
        appshortdescription = case when p_chkreplaceshortdescdata then p_appshortdescription else s.appshortdescription end,
        appdescription = case when p_chkreplacedescdata then p_appdescription else s.appdescription end,
        appkeywords = case when p_chkreplacekeywordsdata then p_appkeywords else s.appkeywords end,
        logo = case when p_chklogo then p_logo else s.logo end,
        appicon = case when p_chkappicon then p_app_icon else s.appicon end,
        backgroundicon = case when p_chkbackicon then p_backgroundicon else s.backgroundicon end,
        appupdatenotes = case when p_chkreplaceappupdate then p_appupdatenotes else s.appupdatenotes end,
        modifieddate = now()
    where s.apporderstatusid = p_brandedapp_orderid
$$;

-- Sets the additional status of the order's request, adding it where the request has none.
create function usp_insert_update_brandedappadditionalstatus(p_brandedapp_orderid int, p_statusid int,
    p_brandedapp_requestid int)
returns void language plpgsql as $$
begin
    update branded_app_additional_statuses a set statusid = p_statusid, modifieddate = now()
    where a.brandedapp_orderid = p_brandedapp_orderid and a.brandedapp_requestid = p_brandedapp_requestid;
    if not found then
        insert into branded_app_additional_statuses (brandedapp_orderid, brandedapp_requestid, statusid)
        values (p_brandedapp_orderid, p_brandedapp_requestid, p_statusid);
    end if;
end
$$;

-- The orders listed under the tab @TabType, newest first; where given, those whose profile or app name holds
-- @SearchText and those of the vertical.
create function usp_getmanagebrandedappprocessstatus(p_tabtype int, p_searchtext varchar default null,
    p_vertical varchar default null)
returns setof branded_app_order_list language sql as $$
    select * from branded_app_order_list o
    where o.tabtype = p_tabtype
      and (coalesce(p_searchtext, '') = ''
           or position(lower(p_searchtext) in lower(coalesce(o.profilename, ''))) > 0
           or position(lower(p_searchtext) in lower(coalesce(o.appdisplayname, ''))) > 0)
      and (coalesce(p_vertical, '') = '' or lower(o.vertical) = lower(p_vertical))
    order by o.apporderstatusid desc
$$;

create function usp_getbrandedapporderstatusdetails(p_apporderstatusid int)
returns setof branded_app_order_list language sql as $$
    select * from branded_app_order_list where apporderstatusid = p_apporderstatusid
$$;

-- Moves the order's record @AppStatusOrderID to the status; a NULL @Assigned_CS keeps the admin handling it.
create function usp_changeapporderstatus(p_appstatusorderid int, p_statusid int, p_assigned_cs int)
returns void language sql as $$
    update branded_app_order_statuses
    set statusid = p_statusid, assigned_cs = coalesce(p_assigned_cs, assigned_cs), modifieddate = now()
    where apporderstatusid = p_appstatusorderid
$$;

-- The orders in the status @StatuID of the tab @TabType, newest first.
create function usp_getapporderstatusbystatusid(p_statuid int, p_tabtype int)
returns setof branded_app_order_list language sql as $$
    select * from branded_app_order_list where statusid = p_statuid and tabtype = p_tabtype order by apporderstatusid desc
$$;

-- The user's businesses (stores).
create function usp_getstoredetailsbyid(p_userid int)
returns setof business_profiles language sql as $$
    select * from business_profiles where userid = p_userid order by profilename, profileid
$$;

create function usp_getweblinkscategories(p_pid int)
returns setof weblink_categories language sql as $$
    select * from weblink_categories where profileid = p_pid order by catname, weblinkcatid
$$;

-- Adds the profile's category (@WeblinkCatID 0) or renames it; returns its id, no row where no category has the id.
create function insert_update_weblink_categories(p_weblinkcatid int, p_userid int, p_profileid int,
    p_catname varchar default null)
returns table (weblinkcatid int) language plpgsql as $$
begin
    if p_weblinkcatid > 0 then
        return query update weblink_categories c set catname = p_catname, userid = p_userid, modifieddate = now()
            where c.weblinkcatid = p_weblinkcatid returning c.weblinkcatid;
    else
        return query insert into weblink_categories (profileid, userid, catname) values (p_profileid, p_userid, p_catname)
            returning weblink_categories.weblinkcatid;
    end if;
end
$$;

-- The profile's categories with the number of links in each.
create function usp_getmanageweblinkscategories(p_profileid int)
returns table (weblinkcatid int, catname varchar, profileid int, userid int, createddate timestamp, linkscount int)
language sql as $$
    select c.weblinkcatid, c.catname, c.profileid, c.userid, c.createddate,
        (select count(*)::int from web_links w where w.weblinkcatid = c.weblinkcatid)
    from weblink_categories c where c.profileid = p_profileid order by c.catname, c.weblinkcatid
$$;

create function usp_deleteweblinkcategory(p_weblinkcatgoryid int)
returns void language sql as $$
    delete from weblink_categories where weblinkcatid = p_weblinkcatgoryid
$$;

create function usp_getweblinkscategorydetailsbyid(p_weblinkcatid int)
returns setof weblink_categories language sql as $$
    select * from weblink_categories where weblinkcatid = p_weblinkcatid
$$;

-- The notes on the order's record, newest first.
create function usp_getbrandedappdesknotesbyappid(p_editbranedapp_id int)
returns setof branded_app_desk_notes language sql as $$
    select * from branded_app_desk_notes where editbranedapp_id = p_editbranedapp_id order by createddate desc, noteid desc
$$;

create function usp_insertbrandedappdesknotes(p_editbranedapp_id int, p_notes varchar default null,
    p_notes_by varchar default null, p_adminusername varchar default null)
returns void language sql as $$
    insert into branded_app_desk_notes (editbranedapp_id, notes, notes_by, adminusername)
    values (p_editbranedapp_id, p_notes, p_notes_by, p_adminusername)
$$;

-- The active profiles with their app's downloads in the days @startDate to @endDate (both whole): of the generic app
-- (profiles without a branded app) where @isGenericApps is set, else of branded apps; where given, only the users of the
-- vertical, of @UserType ('Free' or 'Paid') and downloads on the device type @CriteriaType ('All': every device).
create function usp_getmobileappdownloadreports(p_isgenericapps boolean, p_startdate timestamp, p_enddate timestamp,
    p_vertical varchar default null, p_criteriatype varchar default null, p_usertype varchar default null)
returns table (profileid int, userid int, profilename varchar, email varchar, vertical varchar, isbrandedapp boolean,
    downloads int) language sql as $$
    select b.profileid, b.userid, b.profilename, b.email, u.vertical, b.isbrandedapp,
        (select count(*)::int from app_downloads d
         where d.profileid = b.profileid and d.createddate >= p_startdate::date and d.createddate < p_enddate::date + 1
           and (coalesce(p_criteriatype, '') in ('', 'All') or lower(d.devicetype) = lower(p_criteriatype))) as downloads
    from business_profiles b left join users u on u.userid = b.userid
    where b.isactive and b.isbrandedapp = not p_isgenericapps
      and (coalesce(p_vertical, '') = '' or lower(u.vertical) = lower(p_vertical))
      and (coalesce(p_usertype, '') = '' or (lower(p_usertype) = 'free' and u.isfree)
           or (lower(p_usertype) = 'paid' and not u.isfree))
    order by downloads desc, b.profilename, b.profileid
$$;

-- 1 where the profile has an active add-on of the type from its domain's buttons, else 0.
create function usp_checkdefaultaddonforlite(p_profileid int, p_buttontype varchar default null)
returns table (hasaddon int) language sql as $$
    select (exists (select 1 from user_custom_modules m
                    where m.profileid = p_profileid and m.defaultbuttonid is not null and m.isactive
                      and lower(m.buttontype) = lower(p_buttontype)))::int
$$;

-- The user's active app buttons, in their order.
create function usp_getdashboardicons(p_userid int)
returns table (usermoduleid int, defaultbuttonid int, moduleid int, buttontype varchar, tabname varchar,
    appicon varchar, manageurl varchar, orderno int) language sql as $$
    select m.usermoduleid, m.defaultbuttonid, m.moduleid, m.buttontype, m.tabname, m.appicon, m.manageurl, m.orderno
    from user_custom_modules m where m.userid = p_userid and m.isactive order by m.orderno, m.usermoduleid
$$;

-- The buttons the domain offers, with the user's own button of each (usermoduleid null where the user has none).
create function usp_lite_getdashboardicons(p_userid int, p_domain varchar default null)
returns table (usermoduleid int, defaultbuttonid int, moduleid int, buttontype varchar, tabname varchar,
    appicon varchar, manageurl varchar, orderno int) language sql as $$
    select m.usermoduleid, d.defaultbuttonid, d.moduleid, d.buttontype, coalesce(m.tabname, d.tabname),
        coalesce(m.appicon, d.appicon), d.manageurl, d.orderno
    from default_app_buttons d
    left join lateral (select * from user_custom_modules x
                       where x.userid = p_userid and x.defaultbuttonid = d.defaultbuttonid and x.isactive
                       order by x.usermoduleid limit 1) m on true
    where lower(d.domainname) = lower(p_domain)
    order by d.orderno, d.defaultbuttonid
$$;

-- Sets whether the user's businesses show their short logo (else the long one).
create function usp_changelogotype(p_userid int, p_isshortlogo boolean)
returns void language sql as $$
    update business_profiles set isshortlogo = p_isshortlogo where userid = p_userid
$$;

create function usp_getpushnotificationbyid(p_pushnotifyid int)
returns setof push_notifications language sql as $$
    select * from push_notifications where pushnotifyid = p_pushnotifyid
$$;
