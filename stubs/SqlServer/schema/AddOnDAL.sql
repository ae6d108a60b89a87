-- Procedures of src/AddOnDAL.cs.

-- The ids in a comma-separated list (what is not a number is skipped).
create function addon_ids(p_ids varchar)
returns int[] language sql immutable as $$
    select coalesce(array_agg(trim(x)::int), '{}') from unnest(string_to_array(coalesce(p_ids, ''), ',')) x
    where trim(x) ~ '^[0-9]{1,9}$'
$$;

-- ---- Custom add-ons and their items ----

-- The app button with the count of its items.
create function usp_getaddonbyid(p_custommoduleid int)
returns table (usermoduleid int, profileid int, userid int, moduleid int, buttontype varchar, tabname varchar,
    appicon varchar, manageurl varchar, isactive boolean, isvisible boolean, orderno int, itemcount int) language sql as $$
    select m.usermoduleid, m.profileid, m.userid, m.moduleid, m.buttontype, m.tabname, m.appicon, m.manageurl,
        m.isactive, m.isvisible, m.orderno,
        (select count(*) from custom_items i where i.custommoduleid = m.usermoduleid)::int
    from user_custom_modules m where m.usermoduleid = p_custommoduleid
$$;

-- The user's items of the add-on: @Filter 1 published, 2 unpublished, 3 archived, else all; of the category
-- @Category where one is given ('' or 'All': any).
create function usp_getallmanageaddons(p_filter int, p_userid int, p_custommoduleid int, p_category varchar default null)
returns setof custom_items language sql as $$
    select * from custom_items
    where user_id = p_userid and custommoduleid = p_custommoduleid
      and case p_filter when 1 then ispublished and not isarchive when 2 then not ispublished and not isarchive
                        when 3 then isarchive else true end
      and (coalesce(p_category, '') in ('', 'All') or bulletin_category = p_category)
    order by orderno, customid desc
$$;

create function usp_getcustommodulebyid(p_customid int)
returns setof custom_items language sql as $$
    select * from custom_items where customid = p_customid
$$;

create function usp_deletecustommodule(p_customid int)
returns void language sql as $$
    delete from custom_items where customid = p_customid
$$;

-- Publishes or unpublishes the user's item; @Flag true also sets its publish date (now where none is given).
create function usp_updatecustommodulepublish(p_flag boolean, p_userid int, p_modifieduserid int, p_customid int,
    p_ispublished boolean, p_publishdate timestamp)
returns void language sql as $$
    update custom_items
    set ispublished = p_ispublished,
        publish_date = case when p_flag then coalesce(p_publishdate, now()) else publish_date end,
        published_by = case when p_ispublished then p_modifieduserid else published_by end,
        modified_user = p_modifieduserid, modifieddate = now()
    where customid = p_customid and user_id = p_userid
$$;

-- Moves the item to @OrderNo; @ID is the user who does it.
create function usp_updateorder(p_customid int, p_orderno int, p_id int)
returns void language sql as $$
    update custom_items set orderno = p_orderno, modified_user = p_id, modifieddate = now() where customid = p_customid
$$;

-- The user's published items of the add-on that are neither archived nor expired.
create function usp_getpublisheditemsbyid(p_userid int, p_custommoduleid int)
returns setof custom_items language sql as $$
    select * from custom_items
    where user_id = p_userid and custommoduleid = p_custommoduleid and ispublished and not isarchive
      and (expiration_date is null or expiration_date >= now())
    order by orderno, customid desc
$$;

-- The user's items of the add-on titled @BulletinName (@Type 'Category': of the category so named); none: free.
create function usp_checkcmavailability(p_userid int, p_custommoduleid int, p_bulletinname varchar default null,
    p_type varchar default null)
returns setof custom_items language sql as $$
    select * from custom_items
    where user_id = p_userid and custommoduleid = p_custommoduleid
      and lower(trim(case when p_type = 'Category' then bulletin_category else bulletin_title end)) = lower(trim(p_bulletinname))
$$;

-- Copies the user's item under a new title, unpublished; returns the copy's id (no row for another's item).
create function usp_copyitem(p_customid int, p_userid int, p_cuserid int, p_bulletintitle varchar default null)
returns table (customid int) language sql as $$
    insert into custom_items (profile_id, user_id, custommoduleid, moduleid, bulletin_title, bulletin_html, bulletin_xml,
        bulletin_category, isarchive, iscall, isphotocapture, iscontactus, expiration_date, printerhtml, customxml,
        listdescription, orderno, created_user)
    select profile_id, user_id, custommoduleid, moduleid, p_bulletintitle, bulletin_html, bulletin_xml, bulletin_category,
        isarchive, iscall, isphotocapture, iscontactus, expiration_date, printerhtml, customxml, listdescription, orderno,
        p_cuserid
    from custom_items where customid = p_customid and user_id = p_userid
    returning customid
$$;

-- Inserts the item (@Custom_ID 0) or updates it; returns its id (no row for an unknown id).
create function usp_addupdateitem(p_profile_id int, p_user_id int, p_created_user int, p_custom_id int,
    p_custommodule_id int, p_moduleid int, p_isarchive boolean, p_iscall boolean, p_isphotocapture boolean,
    p_iscontactus boolean, p_ispublished boolean, p_expiration_date timestamp, p_publish_date timestamp, p_published_by int,
    p_bulletin_title varchar default null, p_bulletin_html text default null, p_bulletin_xml text default null,
    p_printerhtml text default null, p_customxml text default null,
    p_listdescription text default null, p_bulletin_category varchar default null)
returns table (customid int) language plpgsql as $$
begin
    if coalesce(p_custom_id, 0) <= 0 then
        return query
        insert into custom_items (profile_id, user_id, custommoduleid, moduleid, bulletin_title, bulletin_html, bulletin_xml,
            bulletin_category, isarchive, iscall, isphotocapture, iscontactus, expiration_date, ispublished, publish_date,
            published_by, printerhtml, customxml, listdescription, orderno, created_user)
        values (p_profile_id, p_user_id, p_custommodule_id, p_moduleid, p_bulletin_title, p_bulletin_html, p_bulletin_xml,
            p_bulletin_category, p_isarchive, p_iscall, p_isphotocapture, p_iscontactus, p_expiration_date, p_ispublished,
            p_publish_date, p_published_by, p_printerhtml, p_customxml, p_listdescription,
            (select coalesce(max(i.orderno), 0) + 1 from custom_items i where i.custommoduleid = p_custommodule_id),
            p_created_user)
        returning custom_items.customid;
    else
        return query
        update custom_items i
        set profile_id = p_profile_id, user_id = p_user_id, custommoduleid = p_custommodule_id, moduleid = p_moduleid,
            bulletin_title = p_bulletin_title, bulletin_html = p_bulletin_html, bulletin_xml = p_bulletin_xml,
            bulletin_category = p_bulletin_category, isarchive = p_isarchive, iscall = p_iscall,
            isphotocapture = p_isphotocapture, iscontactus = p_iscontactus, expiration_date = p_expiration_date,
            ispublished = p_ispublished, publish_date = p_publish_date, published_by = p_published_by,
            printerhtml = p_printerhtml, customxml = p_customxml, listdescription = p_listdescription,
            modified_user = p_created_user, modifieddate = now()
        where i.customid = p_custom_id
        returning i.customid;
    end if;
end
$$;

-- ---- Email campaigns of items ----

-- The user's campaigns of the add-on's items still to be sent.
create function usp_getschitemcount(p_userid int, p_custommoduleid int)
returns bigint language sql as $$
    select count(*) from custom_item_schedules s join custom_items i on i.customid = s.customid
    where s.senderuserid = p_userid and i.custommoduleid = p_custommoduleid and s.sentflag = 0 and not s.iscancelled
$$;

-- The last sending date of the user's campaigns of the add-on's items that are not cancelled (null where none).
create function usp_getitemmaxschedulingdate(p_userid int, p_custommoduleid int)
returns timestamp language sql as $$
    select max(s.sendingdate) from custom_item_schedules s join custom_items i on i.customid = s.customid
    where s.senderuserid = p_userid and i.custommoduleid = p_custommoduleid and not s.iscancelled
$$;

-- The addresses the user's campaigns of the add-on's items send to on the day of @SendingDate.
create function usp_checkemailscountonsendingdateforitem(p_sendingdate timestamp, p_userid int, p_custommoduleid int)
returns bigint language sql as $$
    select count(*)
    from custom_item_schedules s join custom_items i on i.customid = s.customid,
         regexp_split_to_table(coalesce(s.receiveremailid, ''), '[,;[:space:]]+') e
    where s.senderuserid = p_userid and i.custommoduleid = p_custommoduleid and s.sendingdate::date = p_sendingdate::date
      and not s.iscancelled and e <> ''
$$;

-- Inserts a campaign of the item (@ID 0) or updates the campaign @ID; returns its id.
create function usp_insertitemscheduledetails(p_customid int, p_senderprofileid int, p_senderuserid int,
    p_sendingdate timestamp, p_scheduledate timestamp, p_sentflag int, p_istoday boolean, p_contactuschecked boolean,
    p_id int, p_verticalid int, p_storelinkschecked boolean, p_schdulebulletinsubject varchar default null,
    p_receiveremailid text default null, p_group_id varchar default null, p_sharebulletin varchar default null)
returns table (schid int) language plpgsql as $$
begin
    if coalesce(p_id, 0) <= 0 then
        return query
        insert into custom_item_schedules (customid, senderprofileid, senderuserid, schdulebulletinsubject, receiveremailid,
            sendingdate, scheduledate, sentflag, istoday, group_id, contactuschecked, sharebulletin, verticalid, storelinkschecked)
        values (p_customid, p_senderprofileid, p_senderuserid, p_schdulebulletinsubject, p_receiveremailid, p_sendingdate,
            p_scheduledate, p_sentflag, p_istoday, p_group_id, p_contactuschecked, p_sharebulletin, p_verticalid,
            p_storelinkschecked)
        returning custom_item_schedules.schid;
    else
        return query
        update custom_item_schedules s
        set customid = p_customid, senderprofileid = p_senderprofileid, senderuserid = p_senderuserid,
            schdulebulletinsubject = p_schdulebulletinsubject, receiveremailid = p_receiveremailid,
            sendingdate = p_sendingdate, scheduledate = p_scheduledate, sentflag = p_sentflag, istoday = p_istoday,
            group_id = p_group_id, contactuschecked = p_contactuschecked, sharebulletin = p_sharebulletin,
            verticalid = p_verticalid, storelinkschecked = p_storelinkschecked
        where s.schid = p_id
        returning s.schid;
    end if;
end
$$;

-- Opts the address out of the user's campaign @SchHisID: 1 when recorded, 0 where the user has no such
-- campaign or the address is opted out of it already.
create function usp_unsubscribeitememail(p_userid int, p_schhisid int, p_useremail varchar default null)
returns table (unsubscribed int) language plpgsql as $$
begin
    if not exists (select 1 from custom_item_schedules s where s.schid = p_schhisid and s.senderuserid = p_userid)
       or exists (select 1 from email_optouts o where o.userid = p_userid and o.schhisid = p_schhisid
                  and o.emailtype = 'Item' and lower(o.useremail) = lower(p_useremail)) then
        return query select 0;
        return;
    end if;
    insert into email_optouts (userid, useremail, schhisid, emailtype) values (p_userid, p_useremail, p_schhisid, 'Item');
    return query select 1;
end
$$;

create function usp_cancelitemcampaign(p_schhisid int)
returns void language sql as $$
    update custom_item_schedules set iscancelled = true where schid = p_schhisid and not iscancelled
$$;

-- The item's campaigns still to be sent.
create function usp_getscheduleddetailsbycustomid(p_customid int)
returns setof custom_item_schedules language sql as $$
    select * from custom_item_schedules where customid = p_customid and sentflag = 0 and not iscancelled
    order by sendingdate, schid
$$;

-- The campaign with its item's details.
create function usp_getitemdetailsbyschid(p_schid int)
returns table (schid int, customid int, senderprofileid int, senderuserid int, schdulebulletinsubject varchar,
    receiveremailid text, sendingdate timestamp, scheduledate timestamp, sentflag int, istoday boolean, group_id varchar,
    contactuschecked boolean, sharebulletin varchar, verticalid int, storelinkschecked boolean, iscancelled boolean,
    custommoduleid int, bulletin_title varchar, bulletin_html text, listdescription text) language sql as $$
    select s.schid, s.customid, s.senderprofileid, s.senderuserid, s.schdulebulletinsubject, s.receiveremailid,
        s.sendingdate, s.scheduledate, s.sentflag, s.istoday, s.group_id, s.contactuschecked, s.sharebulletin,
        s.verticalid, s.storelinkschecked, s.iscancelled, i.custommoduleid, i.bulletin_title, i.bulletin_html,
        i.listdescription
    from custom_item_schedules s left join custom_items i on i.customid = s.customid
    where s.schid = p_schid
$$;

create function usp_getscheduleditemdetailsbyscheduledid(p_schhisid int)
returns setof custom_item_schedules language sql as $$
    select * from custom_item_schedules where schid = p_schhisid
$$;

-- The user's campaigns of the item @SchID on the day of @Date that are not cancelled.
create function usp_getitemcountfordayanduserid(p_userid int, p_date timestamp, p_schid int)
returns bigint language sql as $$
    select count(*) from custom_item_schedules
    where senderuserid = p_userid and customid = p_schid and sendingdate::date = p_date::date and not iscancelled
$$;

-- The profile's campaigns of the add-on's items that were sent, with the items' titles.
create function usp_getsentitems(p_profileid int, p_customermoduleid int)
returns table (schid int, customid int, bulletin_title varchar, schdulebulletinsubject varchar, receiveremailid text,
    sendingdate timestamp, scheduledate timestamp, sentflag int) language sql as $$
    select s.schid, s.customid, i.bulletin_title, s.schdulebulletinsubject, s.receiveremailid, s.sendingdate,
        s.scheduledate, s.sentflag
    from custom_item_schedules s join custom_items i on i.customid = s.customid
    where s.senderprofileid = p_profileid and i.custommoduleid = p_customermoduleid and s.sentflag = 1 and not s.iscancelled
    order by s.sendingdate desc, s.schid desc
$$;

-- The opt-outs of the item's campaigns (single) and of all its owner's emails (global).
create function usp_getoptoutcountforitems(p_customid int)
returns table (singlecount int, globalcount int) language sql as $$
    select (select count(*) from email_optouts o join custom_item_schedules s on s.schid = o.schhisid
            where o.emailtype = 'Item' and s.customid = p_customid)::int,
           (select count(*) from email_optouts o join custom_items i on i.user_id = o.userid
            where i.customid = p_customid and o.schhisid is null)::int
$$;

-- Two row sets: the campaigns' counts and their opt-outs' count, of the item (@flag 0) or of the profile's items (@flag 1).
create function usp_getitemscount(p_customid int, p_flag int, p_profileid int)
returns setof refcursor language plpgsql as $$
declare
    v_counts refcursor;
    v_optouts refcursor;
begin
    open v_counts for
        select count(*) as totalcount,
               count(*) filter (where s.sentflag = 1 and not s.iscancelled) as sentcount,
               count(*) filter (where s.sentflag = 0 and not s.iscancelled) as scheduledcount,
               count(*) filter (where s.iscancelled) as cancelledcount
        from custom_item_schedules s
        where case when p_flag = 1 then s.senderprofileid = p_profileid else s.customid = p_customid end;
    return next v_counts;
    open v_optouts for
        select count(*) as optoutcount
        from email_optouts o join custom_item_schedules s on s.schid = o.schhisid and o.emailtype = 'Item'
        where case when p_flag = 1 then s.senderprofileid = p_profileid else s.customid = p_customid end;
    return next v_optouts;
end
$$;

-- ---- App buttons ----

-- The user's app buttons in their order.
create function usp_getusercustommodules(p_userid int)
returns setof user_custom_modules language sql as $$
    select * from user_custom_modules where userid = p_userid and isactive order by orderno, usermoduleid
$$;

create function usp_getusercustommodulebyid(p_custommoduleid int)
returns setof user_custom_modules language sql as $$
    select * from user_custom_modules where usermoduleid = p_custommoduleid
$$;

-- Shows or hides the button; unless @OnlyVisible, also sets its icon and tab name.
create function usp_updatecustommoduleicon(p_usermoduleid int, p_isvisible boolean, p_onlyvisible boolean, p_cuserid int,
    p_appicon varchar default null, p_tabname varchar default null)
returns void language sql as $$
    update user_custom_modules
    set isvisible = p_isvisible,
        appicon = case when p_onlyvisible then appicon else p_appicon end,
        tabname = case when p_onlyvisible then tabname else p_tabname end,
        modifieduser = p_cuserid, modifydate = now()
    where usermoduleid = p_usermoduleid
$$;

-- The forms in use by the button; with @CustomID, only the form that item was made from.
create function usp_getactiveforms(p_custommoduleid int, p_customid int default null)
returns table (id int, formid int, usermoduleid int, moduleid int, formname varchar, description text,
    isactivated boolean) language sql as $$
    select u.id, u.formid, u.usermoduleid, u.moduleid, f.formname, f.description, u.isactivated
    from user_module_forms u join custom_forms f on f.formid = u.formid
    where u.usermoduleid = p_custommoduleid and u.isactivated
      and (p_customid is null or u.formid = (select i.moduleid from custom_items i where i.customid = p_customid))
    order by f.orderno, f.formid
$$;

-- The domain's forms the button has not got yet.
create function usp_getremainingforms(p_custommoduleid int, p_userid int, p_domainname varchar default null)
returns setof custom_forms language sql as $$
    select * from custom_forms f
    where f.domainname = p_domainname
      and not exists (select 1 from user_module_forms u where u.formid = f.formid and u.usermoduleid = p_custommoduleid)
    order by f.orderno, f.formid
$$;

-- Gives the button the form @ID, or sets whether it is in use where the button has it.
create function usp_insertpurchasedforms(p_id int, p_usermoduleid int, p_moduleid int, p_createduser int,
    p_isactivated boolean)
returns void language plpgsql as $$
begin
    update user_module_forms set isactivated = p_isactivated, moduleid = p_moduleid, modifydate = now()
    where formid = p_id and usermoduleid = p_usermoduleid;
    if not found then
        insert into user_module_forms (formid, usermoduleid, moduleid, isactivated, createduser)
        values (p_id, p_usermoduleid, p_moduleid, p_isactivated, p_createduser);
    end if;
end
$$;

-- Two row sets: the user's shown and hidden buttons (only @UserModuleID where given), in their order.
create function usp_getmanageaddons(p_userid int, p_usermoduleid int default null)
returns setof refcursor language plpgsql as $$
declare
    v_shown refcursor;
    v_hidden refcursor;
begin
    open v_shown for select * from user_custom_modules m
        where m.userid = p_userid and m.isactive and m.isvisible and (p_usermoduleid is null or m.usermoduleid = p_usermoduleid)
        order by m.orderno, m.usermoduleid;
    return next v_shown;
    open v_hidden for select * from user_custom_modules m
        where m.userid = p_userid and m.isactive and not m.isvisible and (p_usermoduleid is null or m.usermoduleid = p_usermoduleid)
        order by m.orderno, m.usermoduleid;
    return next v_hidden;
end
$$;

create function usp_updateappbuttnorder(p_usermoduleid int, p_orderno int, p_cuserid int)
returns void language sql as $$
    update user_custom_modules set orderno = p_orderno, modifieduser = p_cuserid, modifydate = now()
    where usermoduleid = p_usermoduleid
$$;

-- Gives the profile the domain's default buttons it has not got.
create function usp_insertdefaultappbuttons(p_profileid int, p_userid int, p_cuserid int, p_domainname varchar default null)
returns void language sql as $$
    insert into user_custom_modules (profileid, userid, moduleid, defaultbuttonid, appicon, tabname, buttontype, manageurl,
        orderno, createduser)
    select p_profileid, p_userid, d.moduleid, d.defaultbuttonid, d.appicon, d.tabname, d.buttontype, d.manageurl, d.orderno,
        p_cuserid
    from default_app_buttons d
    where d.domainname = p_domainname and d.isdefault
      and not exists (select 1 from user_custom_modules m where m.profileid = p_profileid and m.defaultbuttonid = d.defaultbuttonid)
$$;

-- The domain's buttons (of @ButtonType where given), and whether the user has each.
create function usp_getinitialaddons(p_userid int, p_domainname varchar default null, p_buttontype varchar default null)
returns table (defaultbuttonid int, buttontype varchar, moduleid int, tabname varchar, appicon varchar, manageurl varchar,
    isdefault boolean, orderno int, isadded boolean) language sql as $$
    select d.defaultbuttonid, d.buttontype, d.moduleid, d.tabname, d.appicon, d.manageurl, d.isdefault, d.orderno,
        exists (select 1 from user_custom_modules m where m.userid = p_userid and m.defaultbuttonid = d.defaultbuttonid)
    from default_app_buttons d
    where d.domainname = p_domainname and (coalesce(p_buttontype, '') = '' or d.buttontype = p_buttontype)
    order by d.orderno, d.defaultbuttonid
$$;

-- Gives the profile the button @DefaultButtonID (of the module @ModuleID), last in its order.
create function usp_insertinitialaddons(p_defaultbuttonid int, p_moduleid int, p_profileid int, p_userid int, p_cuserid int)
returns void language sql as $$
    insert into user_custom_modules (profileid, userid, moduleid, defaultbuttonid, appicon, tabname, buttontype, manageurl,
        orderno, createduser)
    select p_profileid, p_userid, p_moduleid, d.defaultbuttonid, d.appicon, d.tabname, d.buttontype, d.manageurl,
        (select coalesce(max(m.orderno), 0) + 1 from user_custom_modules m where m.profileid = p_profileid), p_cuserid
    from default_app_buttons d where d.defaultbuttonid = p_defaultbuttonid
$$;

-- Gives the profile one more button of the kind @ButtonType of its domain, its tab name numbered.
create function usp_addadditionaltab(p_profileid int, p_buttontype varchar default null, p_domainname varchar default null)
returns void language sql as $$
    insert into user_custom_modules (profileid, userid, moduleid, defaultbuttonid, appicon, tabname, buttontype, manageurl,
        orderno, createduser)
    select p_profileid, o.userid, d.moduleid, d.defaultbuttonid, d.appicon, d.tabname || ' ' || (o.n + 1), d.buttontype,
        d.manageurl, o.lastorder + 1, o.userid
    from default_app_buttons d,
         (select (select m.userid from user_custom_modules m where m.profileid = p_profileid order by m.usermoduleid limit 1) as userid,
                 (select count(*) from user_custom_modules m where m.profileid = p_profileid and m.buttontype = p_buttontype) as n,
                 (select coalesce(max(m.orderno), 0) from user_custom_modules m where m.profileid = p_profileid) as lastorder) o
    where d.domainname = p_domainname and d.buttontype = p_buttontype
$$;

-- The version of the profile's button @UMID: when it or its items last changed.
create function usp_getappversiondetails(p_userid int, p_profileid int, p_umid int)
returns table (usermoduleid int, buttontype varchar, tabname varchar, itemcount int, versiondate timestamp) language sql as $$
    select m.usermoduleid, m.buttontype, m.tabname,
        ((select count(*) from custom_items i where i.custommoduleid = m.usermoduleid)
         + (select count(*) from call_index_items c where c.usermoduleid = m.usermoduleid and not c.isdeleted))::int,
        greatest(m.createddate, m.modifydate,
            (select max(coalesce(i.modifieddate, i.createddate)) from custom_items i where i.custommoduleid = m.usermoduleid),
            (select max(coalesce(c.modifieddate, c.createddate)) from call_index_items c where c.usermoduleid = m.usermoduleid))
    from user_custom_modules m
    where m.usermoduleid = p_umid and m.profileid = p_profileid and m.userid = p_userid
$$;

-- ---- Call add-on items ----

-- The user's call items of the button, in their order.
create function usp_getallmanagecallindexaddons(p_userid int, p_custommoduleid int)
returns setof call_index_items language sql as $$
    select * from call_index_items
    where userid = p_userid and usermoduleid = p_custommoduleid and not isdeleted
    order by orderno, customid
$$;

-- Shows a hidden item or hides a shown one; returns 1 where it is now shown, 0 hidden (no row for an unknown item).
create function usp_changecalladdonvisiblity(p_customid int, p_modifieduser int)
returns table (isvisible int) language sql as $$
    update call_index_items set isvisible = not isvisible, modifyuser = p_modifieduser, modifieddate = now()
    where customid = p_customid
    returning isvisible::int
$$;

-- Inserts the item (@CustomID 0, last in the button's order) or updates it; returns its id (no row for an unknown id).
create function usp_insertcallindexdata(p_customid int, p_profileid int, p_userid int, p_isautoemail boolean,
    p_isautopushnotification boolean, p_isautotextmessage boolean, p_isgpsinformation boolean,
    p_isallphoneinformation boolean, p_isactive boolean, p_createduser int, p_modifyuser int, p_usermoduleid int,
    p_isdeleted boolean, p_ispublish boolean, p_ispublic boolean, p_isvisible boolean, p_isinitiatesphonecall boolean,
    p_ispredefinedmessage boolean, p_isuploadimage boolean, p_title varchar default null, p_imageurls text default null,
    p_mobilenumber varchar default null, p_email_description text default null, p_email_groupids varchar default null,
    p_pushnotification_description text default null, p_pushnotification_groupids varchar default null,
    p_sms_description text default null, p_sms_groupids varchar default null, p_email_subject varchar default null,
    p_pushnotification_subject varchar default null, p_sms_subject varchar default null, p_description text default null,
    p_preview_html text default null)
returns table (customid int) language plpgsql as $$
begin
    if coalesce(p_customid, 0) <= 0 then
        return query
        insert into call_index_items (profileid, userid, usermoduleid, title, imageurls, mobilenumber, isautoemail,
            email_subject, email_description, email_groupids, isautopushnotification, pushnotification_subject,
            pushnotification_description, pushnotification_groupids, isautotextmessage, sms_subject, sms_description,
            sms_groupids, isgpsinformation, isallphoneinformation, isinitiatesphonecall, ispredefinedmessage,
            isuploadimage, description, preview_html, isactive, isdeleted, ispublish, ispublic, isvisible, orderno, createduser)
        values (p_profileid, p_userid, p_usermoduleid, p_title, p_imageurls, p_mobilenumber, p_isautoemail,
            p_email_subject, p_email_description, p_email_groupids, p_isautopushnotification, p_pushnotification_subject,
            p_pushnotification_description, p_pushnotification_groupids, p_isautotextmessage, p_sms_subject,
            p_sms_description, p_sms_groupids, p_isgpsinformation, p_isallphoneinformation, p_isinitiatesphonecall,
            p_ispredefinedmessage, p_isuploadimage, p_description, p_preview_html, p_isactive, p_isdeleted, p_ispublish,
            p_ispublic, p_isvisible,
            (select coalesce(max(c.orderno), 0) + 1 from call_index_items c where c.usermoduleid = p_usermoduleid),
            p_createduser)
        returning call_index_items.customid;
    else
        return query
        update call_index_items c
        set profileid = p_profileid, userid = p_userid, usermoduleid = p_usermoduleid, title = p_title,
            imageurls = p_imageurls, mobilenumber = p_mobilenumber, isautoemail = p_isautoemail,
            email_subject = p_email_subject, email_description = p_email_description, email_groupids = p_email_groupids,
            isautopushnotification = p_isautopushnotification, pushnotification_subject = p_pushnotification_subject,
            pushnotification_description = p_pushnotification_description,
            pushnotification_groupids = p_pushnotification_groupids, isautotextmessage = p_isautotextmessage,
            sms_subject = p_sms_subject, sms_description = p_sms_description, sms_groupids = p_sms_groupids,
            isgpsinformation = p_isgpsinformation, isallphoneinformation = p_isallphoneinformation,
            isinitiatesphonecall = p_isinitiatesphonecall, ispredefinedmessage = p_ispredefinedmessage,
            isuploadimage = p_isuploadimage, description = p_description, preview_html = p_preview_html,
            isactive = p_isactive, isdeleted = p_isdeleted, ispublish = p_ispublish, ispublic = p_ispublic,
            isvisible = p_isvisible, modifyuser = p_modifyuser, modifieddate = now()
        where c.customid = p_customid
        returning c.customid;
    end if;
end
$$;

-- The profile's call items an app shows: active, published and shown; those of the button @UserModuleId where given,
-- else those of its buttons of the type @ButtonType (PrivateCall or PublicCall).
create function call_index_app_items(p_profileid int, p_usermoduleid int, p_buttontype varchar)
returns setof call_index_items language sql as $$
    select i.* from call_index_items i
    where i.profileid = p_profileid and i.isactive and i.ispublish and i.isvisible and not i.isdeleted
      and (i.usermoduleid = p_usermoduleid or p_usermoduleid is null and exists (select 1 from user_custom_modules m
           where m.usermoduleid = i.usermoduleid and m.buttontype = p_buttontype))
    order by i.usermoduleid, i.orderno, i.customid
$$;

-- The app's private call list.
create function usp_m_getcallindexbuttons(p_profileid int, p_usermoduleid int default null)
returns setof call_index_items language sql as $$ select * from call_index_app_items(p_profileid, p_usermoduleid, 'PrivateCall') $$;

create function usp_getcallindexdetailbyid(p_customid int)
returns setof call_index_items language sql as $$
    select * from call_index_items where customid = p_customid and not isdeleted
$$;

-- Marks the item deleted.
create function usp_deletecallindexitem(p_customid int, p_userid int)
returns void language sql as $$
    update call_index_items set isdeleted = true, modifyuser = p_userid, modifieddate = now()
    where customid = p_customid and not isdeleted
$$;

-- ---- Contacts and groups of call buttons ----

-- The button's groups that are not deleted, with their contacts' count (@ActiveOnly: the active groups only).
create function call_index_group_list(p_usermoduleid int, p_activeonly boolean)
returns table (groupid int, groupname varchar, groupdescription text, isactive boolean, usermoduleid int,
    contactcount int) language sql as $$
    select g.groupid, g.groupname, g.groupdescription, g.isactive, g.usermoduleid,
        (select count(*) from call_index_group_contacts gc join call_index_contacts c on c.contactid = gc.contactid
         where gc.groupid = g.groupid and not c.isdeleted)::int
    from call_index_groups g
    where g.usermoduleid = p_usermoduleid and not g.isdeleted and (g.isactive or not p_activeonly)
    order by g.groupname, g.groupid
$$;

-- The button's active contacts (in the groups @GroupIDs where given) whose name or email holds @Search.
create function call_index_contact_list(p_usermoduleid int, p_groupids varchar, p_search varchar, p_activeonly boolean)
returns setof call_index_contacts language sql as $$
    select * from call_index_contacts c
    where c.usermoduleid = p_usermoduleid and not c.isdeleted and (c.isactive or not p_activeonly)
      and (coalesce(p_groupids, '') = '' or exists (select 1 from call_index_group_contacts gc
           where gc.contactid = c.contactid and gc.groupid = any (addon_ids(p_groupids))))
      and (coalesce(p_search, '') = '' or position(lower(p_search) in
           lower(concat_ws(' ', c.firstname, c.lastname, c.emailid, c.mobilenumber))) > 0)
    order by c.firstname, c.lastname, c.contactid
$$;

-- One row set: the button's active groups.
create function usp_getallgroupnames(p_usermoduleid int)
returns setof refcursor language plpgsql as $$
declare
    v_groups refcursor;
begin
    open v_groups for select * from call_index_group_list(p_usermoduleid, true);
    return next v_groups;
end
$$;

-- The button's active groups, with the count of their contacts who may be invited.
create function usp_getgroupnamesforcallindex(p_userid int, p_usermoduleid int)
returns table (groupid int, groupname varchar, contactcount int) language sql as $$
    select g.groupid, g.groupname,
        (select count(*) from call_index_group_contacts gc join call_index_contacts c on c.contactid = gc.contactid
         where gc.groupid = g.groupid and not c.isdeleted and c.isactive and c.isallowedtosendivitation)::int
    from call_index_groups g
    where g.usermoduleid = p_usermoduleid and g.userid = p_userid and g.isactive and not g.isdeleted
    order by g.groupname, g.groupid
$$;

-- The button's active contacts who may be invited, of the groups @GroupIDs (all where none), whose name or email holds @VALUE.
create function usp_getcontactsforcallindex(p_usermoduleid int, p_groupids varchar default null, p_value varchar default null)
returns setof call_index_contacts language sql as $$
    select * from call_index_contact_list(p_usermoduleid, p_groupids, p_value, true) where isallowedtosendivitation
$$;

-- Two row sets: the button's groups with their contacts' count, and which contacts are in which group.
create function usp_getcallindexgroups(p_usermoduleid int)
returns setof refcursor language plpgsql as $$
declare
    v_groups refcursor;
    v_members refcursor;
begin
    open v_groups for select * from call_index_group_list(p_usermoduleid, false);
    return next v_groups;
    open v_members for
        select gc.assign_group_contact_id, gc.groupid, c.contactid, c.firstname, c.lastname, c.emailid, c.mobilenumber
        from call_index_group_contacts gc join call_index_groups g on g.groupid = gc.groupid
            join call_index_contacts c on c.contactid = gc.contactid
        where g.usermoduleid = p_usermoduleid and not g.isdeleted and not c.isdeleted
        order by gc.groupid, c.firstname, c.lastname;
    return next v_members;
end
$$;

-- Inserts the group (@GroupID 0) or updates it; returns its id (no row for an unknown id).
create function usp_addgroup(p_groupid int, p_isactive boolean, p_isdeleted boolean, p_usermoduleid int, p_profileid int,
    p_createduser int, p_userid int, p_groupname varchar default null, p_groupdescription text default null)
returns table (groupid int) language plpgsql as $$
begin
    if coalesce(p_groupid, 0) <= 0 then
        return query
        insert into call_index_groups (usermoduleid, profileid, userid, groupname, groupdescription, isactive, isdeleted, createduser)
        values (p_usermoduleid, p_profileid, p_userid, p_groupname, p_groupdescription, p_isactive, p_isdeleted, p_createduser)
        returning call_index_groups.groupid;
    else
        return query
        update call_index_groups g
        set usermoduleid = p_usermoduleid, profileid = p_profileid, userid = p_userid, groupname = p_groupname,
            groupdescription = p_groupdescription, isactive = p_isactive, isdeleted = p_isdeleted, modifieddate = now()
        where g.groupid = p_groupid
        returning g.groupid;
    end if;
end
$$;

-- The button's active contacts (of the groups @GroupIDs where given).
create function usp_getactivecontacts(p_usermoduleid int, p_groupids varchar default null)
returns setof call_index_contacts language sql as $$
    select * from call_index_contact_list(p_usermoduleid, p_groupids, null, true)
$$;

-- The button's contacts that are not deleted.
create function usp_getcontacts(p_usermoduleid int)
returns setof call_index_contacts language sql as $$
    select * from call_index_contact_list(p_usermoduleid, null, null, false)
$$;

-- Marks the groups (comma-separated ids) deleted.
create function usp_deletegroup(p_groupids varchar default null)
returns void language sql as $$
    update call_index_groups set isdeleted = true, modifieddate = now()
    where groupid = any (addon_ids(p_groupids)) and not isdeleted
$$;

-- Inserts the contact (@ContactID 0) or updates it; returns its id (no row for an unknown id).
create function usp_addcontact(p_contactid int, p_isactive boolean, p_isdeleted boolean, p_usermoduleid int,
    p_profileid int, p_userid int, p_createduser int, p_isallowedtosendivitation boolean, p_isemail_sms_unsubscribe boolean,
    p_firstname varchar default null, p_lastname varchar default null, p_emailid varchar default null,
    p_companyname varchar default null, p_address varchar default null, p_city varchar default null,
    p_state varchar default null, p_zipcode varchar default null, p_landline varchar default null,
    p_mobilenumber varchar default null, p_faxnumber varchar default null, p_position varchar default null,
    p_organization varchar default null)
returns table (contactid int) language plpgsql as $$
begin
    if coalesce(p_contactid, 0) <= 0 then
        return query
        insert into call_index_contacts (usermoduleid, profileid, userid, firstname, lastname, emailid, companyname, address,
            city, state, zipcode, landline, mobilenumber, faxnumber, position, organization, isallowedtosendivitation,
            isemail_sms_unsubscribe, isactive, isdeleted, createduser)
        values (p_usermoduleid, p_profileid, p_userid, p_firstname, p_lastname, p_emailid, p_companyname, p_address, p_city,
            p_state, p_zipcode, p_landline, p_mobilenumber, p_faxnumber, p_position, p_organization,
            p_isallowedtosendivitation, p_isemail_sms_unsubscribe, p_isactive, p_isdeleted, p_createduser)
        returning call_index_contacts.contactid;
    else
        return query
        update call_index_contacts c
        set usermoduleid = p_usermoduleid, profileid = p_profileid, userid = p_userid, firstname = p_firstname,
            lastname = p_lastname, emailid = p_emailid, companyname = p_companyname, address = p_address, city = p_city,
            state = p_state, zipcode = p_zipcode, landline = p_landline, mobilenumber = p_mobilenumber,
            faxnumber = p_faxnumber, position = p_position, organization = p_organization,
            isallowedtosendivitation = p_isallowedtosendivitation, isemail_sms_unsubscribe = p_isemail_sms_unsubscribe,
            isactive = p_isactive, isdeleted = p_isdeleted, modifieddate = now()
        where c.contactid = p_contactid
        returning c.contactid;
    end if;
end
$$;

-- Imports a contact: updates @ContactID, or the button's contact of the same email, or inserts it; puts it in
-- the group @GroupId (where one is given); returns its id.
create function usp_insertimportcontacts(p_contactid int, p_isactive boolean, p_isdeleted boolean, p_usermoduleid int,
    p_profileid int, p_userid int, p_createduser int, p_groupid int, p_firstname varchar default null,
    p_lastname varchar default null, p_emailid varchar default null, p_companyname varchar default null,
    p_address varchar default null, p_city varchar default null, p_state varchar default null,
    p_zipcode varchar default null, p_landline varchar default null, p_mobilenumber varchar default null,
    p_faxnumber varchar default null, p_title varchar default null, p_organization varchar default null)
returns table (contactid int) language plpgsql as $$
declare
    v_id int := nullif(p_contactid, 0);
begin
    if v_id is null then
        select c.contactid into v_id from call_index_contacts c
        where c.usermoduleid = p_usermoduleid and not c.isdeleted and lower(c.emailid) = lower(p_emailid)
        order by c.contactid limit 1;
    end if;
    if v_id is null then
        insert into call_index_contacts (usermoduleid, profileid, userid, firstname, lastname, emailid, companyname, address,
            city, state, zipcode, landline, mobilenumber, faxnumber, title, organization, isactive, isdeleted, createduser)
        values (p_usermoduleid, p_profileid, p_userid, p_firstname, p_lastname, p_emailid, p_companyname, p_address, p_city,
            p_state, p_zipcode, p_landline, p_mobilenumber, p_faxnumber, p_title, p_organization, p_isactive, p_isdeleted,
            p_createduser)
        returning call_index_contacts.contactid into v_id;
    else
        update call_index_contacts c
        set firstname = p_firstname, lastname = p_lastname, emailid = p_emailid, companyname = p_companyname,
            address = p_address, city = p_city, state = p_state, zipcode = p_zipcode, landline = p_landline,
            mobilenumber = p_mobilenumber, faxnumber = p_faxnumber, title = p_title, organization = p_organization,
            isactive = p_isactive, isdeleted = p_isdeleted, modifieddate = now()
        where c.contactid = v_id;
    end if;
    if coalesce(p_groupid, 0) > 0 and not exists (select 1 from call_index_group_contacts gc
                                                  where gc.groupid = p_groupid and gc.contactid = v_id) then
        insert into call_index_group_contacts (groupid, contactid) values (p_groupid, v_id);
    end if;
    return query select v_id;
end
$$;

-- Puts the contact in the group (@Assign_Group_Contact_ID 0; where it is there already, that row) or changes the
-- row @Assign_Group_Contact_ID; returns the row's id.
create function usp_assigngroupcontact(p_assign_group_contact_id int, p_groupid int, p_contactid int)
returns table (assign_group_contact_id int) language plpgsql as $$
begin
    if coalesce(p_assign_group_contact_id, 0) > 0 then
        return query
        update call_index_group_contacts gc set groupid = p_groupid, contactid = p_contactid
        where gc.assign_group_contact_id = p_assign_group_contact_id
        returning gc.assign_group_contact_id;
        return;
    end if;
    return query
    select gc.assign_group_contact_id from call_index_group_contacts gc
    where gc.groupid = p_groupid and gc.contactid = p_contactid;
    if not found then
        return query
        insert into call_index_group_contacts (groupid, contactid) values (p_groupid, p_contactid)
        returning call_index_group_contacts.assign_group_contact_id;
    end if;
end
$$;

-- Marks the contacts (comma-separated ids) deleted; returns how many were.
create function usp_deletecontacts(p_contactids varchar default null)
returns table (deleted int) language sql as $$
    with d as (update call_index_contacts set isdeleted = true, modifieddate = now()
               where contactid = any (addon_ids(p_contactids)) and not isdeleted returning 1)
    select count(*)::int from d
$$;

-- 1 where the contact is in the group (of the button @UserModuleID where given), else 0.
create function usp_checkassigngrouptocontact(p_contactid int, p_groupid int, p_usermoduleid int default null)
returns table (assigned int) language sql as $$
    select (exists (select 1 from call_index_group_contacts gc join call_index_groups g on g.groupid = gc.groupid
                    where gc.contactid = p_contactid and gc.groupid = p_groupid
                      and (p_usermoduleid is null or g.usermoduleid = p_usermoduleid)))::int
$$;

create function usp_checkcallindexassigngrouptocontact(p_contactid int, p_groupid int, p_usermoduleid int)
returns setof int language sql as $$
    select * from usp_checkassigngrouptocontact(p_contactid, p_groupid, p_usermoduleid)
$$;

-- The button's contacts whose email holds @SearchEmail.
create function usp_searchcontactemail(p_usermoduleid int, p_searchemail varchar default null)
returns setof call_index_contacts language sql as $$
    select * from call_index_contacts
    where usermoduleid = p_usermoduleid and not isdeleted and position(lower(coalesce(p_searchemail, '')) in lower(emailid)) > 0
    order by emailid, contactid
$$;

-- The names of the contact's groups, comma-separated.
create function usp_getcallcontactgroups(p_contactid int)
returns text language sql as $$
    select string_agg(g.groupname, ', ' order by g.groupname)
    from call_index_group_contacts gc join call_index_groups g on g.groupid = gc.groupid
    where gc.contactid = p_contactid and not g.isdeleted
$$;

-- Two row sets: the group, and its contacts.
create function usp_getgroupdetailsbyid(p_groupid int)
returns setof refcursor language plpgsql as $$
declare
    v_group refcursor;
    v_contacts refcursor;
begin
    open v_group for select * from call_index_groups g where g.groupid = p_groupid;
    return next v_group;
    open v_contacts for select c.* from call_index_contacts c join call_index_group_contacts gc on gc.contactid = c.contactid
        where gc.groupid = p_groupid and not c.isdeleted order by c.firstname, c.lastname, c.contactid;
    return next v_contacts;
end
$$;

-- Two row sets: the contact, and its groups.
create function usp_getcontactdetailsbyid(p_contactid int)
returns setof refcursor language plpgsql as $$
declare
    v_contact refcursor;
    v_groups refcursor;
begin
    open v_contact for select * from call_index_contacts c where c.contactid = p_contactid;
    return next v_contact;
    open v_groups for select g.*, gc.assign_group_contact_id from call_index_groups g
        join call_index_group_contacts gc on gc.groupid = g.groupid
        where gc.contactid = p_contactid and not g.isdeleted order by g.groupname, g.groupid;
    return next v_groups;
end
$$;

-- Two row sets: the item, and its button's active groups (to pick whom it alerts).
create function usp_getcallindexdetailsbyid(p_customid int)
returns setof refcursor language plpgsql as $$
declare
    v_item refcursor;
    v_groups refcursor;
begin
    open v_item for select * from call_index_items c where c.customid = p_customid and not c.isdeleted;
    return next v_item;
    open v_groups for select l.* from call_index_items c, call_index_group_list(c.usermoduleid, true) l
        where c.customid = p_customid;
    return next v_groups;
end
$$;

-- The active contacts of the groups the item alerts by email, text or push notification.
create function usp_getgroupcontactsbyid(p_customid int)
returns setof call_index_contacts language sql as $$
    select * from call_index_contacts c
    where not c.isdeleted and c.isactive and exists (
        select 1 from call_index_items i join call_index_group_contacts gc
            on gc.groupid = any (addon_ids(concat_ws(',', i.email_groupids, i.sms_groupids, i.pushnotification_groupids)))
        where i.customid = p_customid and gc.contactid = c.contactid)
    order by c.firstname, c.lastname, c.contactid
$$;

-- 1 where another contact of the button has the email or the mobile number, else 0.
create function usp_checkemailexists(p_usermoduleid int, p_contactid int, p_emailid varchar default null,
    p_mobilenumber varchar default null)
returns table (isexists int) language sql as $$
    select (exists (select 1 from call_index_contacts c
                    where c.usermoduleid = p_usermoduleid and c.contactid <> coalesce(p_contactid, 0) and not c.isdeleted
                      and (lower(c.emailid) = lower(nullif(trim(p_emailid), ''))
                           or c.mobilenumber = nullif(trim(p_mobilenumber), ''))))::int
$$;

create function usp_updatecalladdonorder(p_customid int, p_orderno int, p_modifieduserid int)
returns void language sql as $$
    update call_index_items set orderno = p_orderno, modifyuser = p_modifieduserid, modifieddate = now()
    where customid = p_customid
$$;

-- The button's items in their order.
create function usp_getallcallindexaddonsbyorder(p_usermoduleid int)
returns setof call_index_items language sql as $$
    select * from call_index_items where usermoduleid = p_usermoduleid and not isdeleted order by orderno, customid
$$;

-- Two row sets: the user's private call buttons, and their shown items.
create function usp_getprivatecalladdonsbuttons(p_userid int)
returns setof refcursor language plpgsql as $$
declare
    v_buttons refcursor;
    v_items refcursor;
begin
    open v_buttons for select * from user_custom_modules m
        where m.userid = p_userid and m.buttontype = 'PrivateCall' and m.isactive order by m.orderno, m.usermoduleid;
    return next v_buttons;
    open v_items for select i.* from call_index_items i join user_custom_modules m on m.usermoduleid = i.usermoduleid
        where m.userid = p_userid and m.buttontype = 'PrivateCall' and m.isactive and i.isvisible and not i.isdeleted
        order by m.orderno, i.usermoduleid, i.orderno, i.customid;
    return next v_items;
end
$$;

-- One row set: the button's active groups with their contacts' count.
create function usp_getcallindexactivegroups(p_usermoduleid int)
returns setof refcursor language sql as $$
    select * from usp_getallgroupnames(p_usermoduleid)
$$;

-- The button's contacts whose name, email or mobile number holds @SearchText.
create function usp_getcallindexcontactsbyusermoduleid(p_usermoduleid int, p_searchtext varchar default null)
returns setof call_index_contacts language sql as $$
    select * from call_index_contact_list(p_usermoduleid, null, p_searchtext, false)
$$;

create function usp_getsmartconnectcontactsbyusermoduleid(p_usermoduleid int, p_searchtext varchar default null)
returns setof call_index_contacts language sql as $$
    select * from call_index_contact_list(p_usermoduleid, null, p_searchtext, false)
$$;

-- Adds the user as a contact of the item's button, where the button has no contact of the user's email.
create function usp_insertdefaultcontact(p_customid int, p_userid int)
returns void language sql as $$
    insert into call_index_contacts (usermoduleid, profileid, userid, firstname, lastname, emailid, mobilenumber, createduser)
    select i.usermoduleid, i.profileid, i.userid, u.firstname, u.lastname, u.email, u.phone, p_userid
    from call_index_items i join users u on u.userid = p_userid
    where i.customid = p_customid
      and not exists (select 1 from call_index_contacts c where c.usermoduleid = i.usermoduleid and not c.isdeleted
                      and lower(c.emailid) = lower(u.email))
$$;

-- The item as the app shows it (active, published and shown), with the call @PushNotifyID made through it, where given.
create function usp_m_getcallonsdetailsbycustomid(p_customid int, p_pushnotifyid int)
returns table (customid int, usermoduleid int, profileid int, title varchar, imageurls text, mobilenumber varchar,
    description text, preview_html text, isgpsinformation boolean, isallphoneinformation boolean,
    isinitiatesphonecall boolean, ispredefinedmessage boolean, isuploadimage boolean, isanonymous boolean,
    appuseranonymoustype int, calladdonshistoryid int, name varchar, message text, calldate timestamp) language sql as $$
    select i.customid, i.usermoduleid, i.profileid, i.title, i.imageurls, i.mobilenumber, i.description, i.preview_html,
        i.isgpsinformation, i.isallphoneinformation, i.isinitiatesphonecall, i.ispredefinedmessage, i.isuploadimage,
        i.isanonymous, i.appuseranonymoustype, h.calladdonshistoryid, h.name, h.message, h.createddate
    from call_index_items i
        left join call_addons_history h on h.calladdonshistoryid = p_pushnotifyid and h.customid = i.customid
    where i.customid = p_customid and i.isactive and i.ispublish and i.isvisible and not i.isdeleted
$$;

-- The item as the app shows it (active, published and shown).
create function usp_m_getpubliccallonsdetailsbycustomid(p_customid int)
returns setof call_index_items language sql as $$
    select * from call_index_items where customid = p_customid and isactive and ispublish and isvisible and not isdeleted
$$;

-- A call made through an item, with the item's title.
create function usp_getprivatecallonshistorydetailsbycustomid(p_historyid int)
returns table (calladdonshistoryid int, customid int, title varchar, usermoduleid int, profileid int, uniqueid varchar,
    contactid int, name varchar, emailid varchar, mobilenumber varchar, message text, imageurls text, latitude varchar,
    longitude varchar, categoryid int, createddate timestamp) language sql as $$
    select h.calladdonshistoryid, h.customid, i.title, h.usermoduleid, h.profileid, h.uniqueid, h.contactid, h.name,
        h.emailid, h.mobilenumber, h.message, h.imageurls, h.latitude, h.longitude, h.categoryid, h.createddate
    from call_addons_history h left join call_index_items i on i.customid = h.customid
    where h.calladdonshistoryid = p_historyid
$$;

-- Who the app user of the device @UniqueID is to a private button: the invited contact (@AppID is not kept with invitations).
create function usp_m_privateaddons_senderdetails(p_appid int, p_pid int, p_usermoduleid int, p_privatecallons_customid int,
    p_uniqueid varchar default null)
returns table (contactid int, firstname varchar, lastname varchar, emailid varchar, mobilenumber varchar, customid int,
    title varchar) language sql as $$
    select c.contactid, c.firstname, c.lastname, c.emailid, coalesce(c.mobilenumber, v.mobilenumber), i.customid, i.title
    from private_module_invitations v join call_index_contacts c on c.contactid = v.inviterid
        left join call_index_items i on i.customid = p_privatecallons_customid and i.usermoduleid = v.usermoduleid
    where v.uniqueid = p_uniqueid and v.pid = p_pid and v.usermoduleid = p_usermoduleid and v.isactive and not c.isdeleted
    order by v.invitationid desc limit 1
$$;

-- Who the app user of the device @UniqueID said they were when last sent a code by the profile's app, with the
-- item's anonymity settings.
create function usp_m_publiccalladdons_senderdetails(p_appid int, p_pid int, p_usermoduleid int, p_customid int,
    p_uniqueid varchar default null)
returns table (name varchar, emailid varchar, mobilenumber varchar, uniqueid varchar, customid int, title varchar,
    isanonymous boolean, appuseranonymoustype int) language sql as $$
    select o.name, o.emailid, o.mobilenumber, o.uniqueid, i.customid, i.title, i.isanonymous, i.appuseranonymoustype
    from otp_logs o left join call_index_items i on i.customid = p_customid and i.usermoduleid = p_usermoduleid
    where o.uniqueid = p_uniqueid and o.pid = p_pid and o.appid = p_appid
    order by o.otplogid desc limit 1
$$;

-- ---- Public call add-ons: their items, contacts and groups are those of the public call button, in the same tables ----

create function usp_getpubliccallindexdetailsbyid(p_customid int)
returns setof refcursor language sql as $$ select * from usp_getcallindexdetailsbyid(p_customid) $$;

create function usp_getallpubliccallgroupnames(p_usermoduleid int)
returns setof refcursor language sql as $$ select * from usp_getallgroupnames(p_usermoduleid) $$;

create function usp_checkemailexistsforpubliccall(p_usermoduleid int, p_contactid int, p_emailid varchar default null,
    p_mobilenumber varchar default null)
returns setof int language sql as $$ select * from usp_checkemailexists(p_usermoduleid, p_contactid, p_emailid, p_mobilenumber) $$;

create function usp_getcallcontactgroupsforpubliccallindex(p_contactid int)
returns text language sql as $$ select usp_getcallcontactgroups(p_contactid) $$;

create function usp_addcontactforpubliccallindex(p_contactid int, p_isactive boolean, p_isdeleted boolean, p_usermoduleid int,
    p_profileid int, p_userid int, p_createduser int, p_isallowedtosendivitation boolean, p_isemail_sms_unsubscribe boolean,
    p_firstname varchar default null, p_lastname varchar default null, p_emailid varchar default null,
    p_companyname varchar default null, p_address varchar default null, p_city varchar default null,
    p_state varchar default null, p_zipcode varchar default null, p_landline varchar default null,
    p_mobilenumber varchar default null, p_faxnumber varchar default null, p_position varchar default null,
    p_organization varchar default null)
returns setof int language sql as $$
    select * from usp_addcontact(p_contactid, p_isactive, p_isdeleted, p_usermoduleid, p_profileid, p_userid, p_createduser,
        p_isallowedtosendivitation, p_isemail_sms_unsubscribe, p_firstname, p_lastname, p_emailid, p_companyname, p_address,
        p_city, p_state, p_zipcode, p_landline, p_mobilenumber, p_faxnumber, p_position, p_organization)
$$;

create function usp_assignpubliccallgroupcontact(p_assign_group_contact_id int, p_groupid int, p_contactid int)
returns setof int language sql as $$ select * from usp_assigngroupcontact(p_assign_group_contact_id, p_groupid, p_contactid) $$;

create function usp_getpubliccallindexgroups(p_usermoduleid int)
returns setof refcursor language sql as $$ select * from usp_getcallindexgroups(p_usermoduleid) $$;

create function usp_addgroupforpubliccallindex(p_groupid int, p_isactive boolean, p_isdeleted boolean, p_usermoduleid int,
    p_profileid int, p_createduser int, p_userid int, p_groupname varchar default null, p_groupdescription text default null)
returns setof int language sql as $$
    select * from usp_addgroup(p_groupid, p_isactive, p_isdeleted, p_usermoduleid, p_profileid, p_createduser, p_userid,
        p_groupname, p_groupdescription)
$$;

create function usp_getactivecontactsforpubliccallindex(p_usermoduleid int, p_groupids varchar default null)
returns setof call_index_contacts language sql as $$ select * from usp_getactivecontacts(p_usermoduleid, p_groupids) $$;

create function usp_deletegroupforpubliccallindex(p_groupids varchar default null)
returns void language sql as $$ select usp_deletegroup(p_groupids) $$;

create function usp_getpubliccallgroupdetailsbyid(p_groupid int)
returns setof refcursor language sql as $$ select * from usp_getgroupdetailsbyid(p_groupid) $$;

create function usp_getpubliccallindexcontactdetailsbyid(p_contactid int)
returns setof refcursor language sql as $$ select * from usp_getcontactdetailsbyid(p_contactid) $$;

create function usp_deletepubliccallindexcontacts(p_contactids varchar default null)
returns setof int language sql as $$ select * from usp_deletecontacts(p_contactids) $$;

create function usp_searchpubliccallcontactemail(p_usermoduleid int, p_searchemail varchar default null)
returns setof call_index_contacts language sql as $$ select * from usp_searchcontactemail(p_usermoduleid, p_searchemail) $$;

create function usp_insertimportcontactsforpubliccall(p_contactid int, p_isactive boolean, p_isdeleted boolean,
    p_usermoduleid int, p_profileid int, p_userid int, p_createduser int, p_groupid int, p_firstname varchar default null,
    p_lastname varchar default null, p_emailid varchar default null, p_companyname varchar default null,
    p_address varchar default null, p_city varchar default null, p_state varchar default null,
    p_zipcode varchar default null, p_landline varchar default null, p_mobilenumber varchar default null,
    p_faxnumber varchar default null, p_title varchar default null, p_organization varchar default null)
returns setof int language sql as $$
    select * from usp_insertimportcontacts(p_contactid, p_isactive, p_isdeleted, p_usermoduleid, p_profileid, p_userid,
        p_createduser, p_groupid, p_firstname, p_lastname, p_emailid, p_companyname, p_address, p_city, p_state, p_zipcode,
        p_landline, p_mobilenumber, p_faxnumber, p_title, p_organization)
$$;

create function usp_checkpublicassigngrouptocontact(p_contactid int, p_groupid int, p_usermoduleid int)
returns setof int language sql as $$ select * from usp_checkassigngrouptocontact(p_contactid, p_groupid, p_usermoduleid) $$;

create function usp_m_getpubliccallindexbuttons(p_profileid int, p_usermoduleid int default null)
returns setof call_index_items language sql as $$ select * from call_index_app_items(p_profileid, p_usermoduleid, 'PublicCall') $$;

create function usp_getallmanagepubliccallindexaddons(p_userid int, p_custommoduleid int)
returns setof call_index_items language sql as $$ select * from usp_getallmanagecallindexaddons(p_userid, p_custommoduleid) $$;

create function usp_getallpubliccallindexaddonsbyorder(p_usermoduleid int)
returns setof call_index_items language sql as $$ select * from usp_getallcallindexaddonsbyorder(p_usermoduleid) $$;

create function usp_getpubliccallindexdetailbyid(p_customid int)
returns setof call_index_items language sql as $$ select * from usp_getcallindexdetailbyid(p_customid) $$;

create function usp_changepubliccalladdonvisiblity(p_customid int, p_modifieduser int)
returns setof int language sql as $$ select * from usp_changecalladdonvisiblity(p_customid, p_modifieduser) $$;

create function usp_deletepubliccallindexitem(p_customid int, p_userid int)
returns void language sql as $$ select usp_deletecallindexitem(p_customid, p_userid) $$;

create function usp_updatepubliccalladdonorder(p_customid int, p_orderno int, p_modifieduserid int)
returns void language sql as $$ select usp_updatecalladdonorder(p_customid, p_orderno, p_modifieduserid) $$;

create function usp_getpubliccallgroupcontactsbyid(p_customid int)
returns setof call_index_contacts language sql as $$ select * from usp_getgroupcontactsbyid(p_customid) $$;
