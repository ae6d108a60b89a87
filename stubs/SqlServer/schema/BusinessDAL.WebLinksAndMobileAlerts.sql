-- Procedures of src/BusinessDAL.WebLinksAndMobileAlerts.cs.

-- Deletes a user who never completed registration (not yet active), with the profiles the user began.
create function usp_deletenonregistereduser(p_userid int)
returns void language sql as $$
    delete from business_profiles b
    where b.userid = p_userid and exists (select 1 from users u where u.userid = p_userid and not u.isactive);
    delete from users where userid = p_userid and not isactive;
$$;

create function usp_declineappointment(p_schid int)
returns void language sql as $$
    update appointments set status = 'Declined', modifieddate = now() where schid = p_schid and status <> 'Declined'
$$;

-- The user's purchase order; no row where the order is another user's.
create function usp_getpurchageorderdetails(p_userid int, p_purchageorderid int)
returns setof purchase_orders language sql as $$
    select * from purchase_orders where orderid = p_purchageorderid and userid = p_userid
$$;

-- The commissions reported for the sales person, the latest first.
create function usp_getsalespersoncommission(p_salespersonid int)
returns setof sales_reports language sql as $$
    select * from sales_reports where salespersonid = p_salespersonid order by transactiondate desc, reportid desc
$$;

create function usp_addsalesreport(p_orderid int, p_ordertotal numeric, p_billableamount numeric, p_salespersonid int,
    p_commissionamount numeric, p_userid int, p_transactiondate timestamp, p_percentage int)
returns void language sql as $$
    insert into sales_reports (orderid, ordertotal, billableamount, salespersonid, commissionamount, userid,
        transactiondate, percentage)
    values (p_orderid, p_ordertotal, p_billableamount, p_salespersonid, p_commissionamount, p_userid, p_transactiondate,
        p_percentage)
$$;

-- Records the order as failed until its payment goes through; returns its id.
create function usp_addfailedtransactions(p_profileid int, p_userid int, p_package int, p_emails int,
    p_isaccoutsetup boolean, p_iscampaignsetup boolean, p_totalamount numeric, p_billableamount numeric, p_discount numeric)
returns table (orderid int) language sql as $$
    insert into purchase_orders (profileid, userid, package, emails, isaccoutsetup, iscampaignsetup, totalamount,
        billableamount, discount)
    values (p_profileid, p_userid, p_package, p_emails, p_isaccoutsetup, p_iscampaignsetup, p_totalamount,
        p_billableamount, p_discount)
    returning orderid
$$;

-- The order's payment went through: it is no longer failed.
create function usp_updatefailedtransaction(p_orderid int)
returns void language sql as $$
    update purchase_orders set isfailed = false, modifieddate = now() where orderid = p_orderid and isfailed
$$;

-- Sets the referral code of the user's profile.
create function usp_updatebusinessuniquecode(p_uniquecode varchar, p_userid int, p_profileid int)
returns void language sql as $$
    update business_profiles set uniquecode = p_uniquecode where profileid = p_profileid and userid = p_userid
$$;

create function usp_getweblinks(p_profileid int)
returns setof web_links language sql as $$
    select * from web_links where profileid = p_profileid order by orderno nulls last, linkid
$$;

create function usp_getweblinksbyid(p_linkid int)
returns setof web_links language sql as $$
    select * from web_links where linkid = p_linkid
$$;

-- @Flag 1 adds a link to the profile, 2 edits the link @LinkID, 3 deletes it; returns the link's id, no row where no
-- link has the id. @ID (the acting user) is not kept.
create function usp_createweblinks(p_linkid int, p_ltitle varchar default null, p_linkurl varchar default null,
    p_userid int default 0, p_id int default 0, p_flag int default 1, p_profileid int default 0,
    p_weblinkcatid int default 0)
returns table (linkid int) language plpgsql as $$
begin
    if p_flag = 1 then
        return query insert into web_links (profileid, userid, ltitle, linkurl, weblinkcatid)
            values (p_profileid, p_userid, p_ltitle, p_linkurl, p_weblinkcatid) returning web_links.linkid;
    elsif p_flag = 2 then
        return query update web_links w set ltitle = p_ltitle, linkurl = p_linkurl, weblinkcatid = p_weblinkcatid,
            userid = p_userid where w.linkid = p_linkid returning w.linkid;
    elsif p_flag = 3 then
        return query delete from web_links w where w.linkid = p_linkid returning w.linkid;
    end if;
end
$$;

create function mob_getmanagebuttonsbyprofileid(p_profileid int)
returns setof manage_buttons language sql as $$
    select * from manage_buttons where profileid = p_profileid order by orderno, tabno
$$;

-- The buttons the page @PageNo offers on the site @DomainName.
create function mob_getmastermanagebuttons(p_pageno varchar, p_domainname varchar default null)
returns setof master_tabs language sql as $$
    select * from master_tabs
    where lower(pageno) = lower(p_pageno) and (domainname is null or lower(domainname) = lower(p_domainname))
    order by orderno, tabno
$$;

-- Saves the profile's button of the tab number @TabNo (@ID: the acting user).
create function mob_insert_update_managebuttons(p_profileid int, p_tabno int, p_tabname varchar default null,
    p_tabid varchar default null, p_orderno int default 0, p_id int default 0)
returns void language plpgsql as $$
begin
    update manage_buttons m set tabname = p_tabname, tabid = p_tabid, orderno = p_orderno, modifieduser = p_id,
        modifieddate = now()
    where m.profileid = p_profileid and m.tabno = p_tabno;
    if not found then
        insert into manage_buttons (profileid, tabno, tabname, tabid, orderno, modifieduser)
        values (p_profileid, p_tabno, p_tabname, p_tabid, p_orderno, p_id);
    end if;
end
$$;

create function mob_getsendnotifications(p_profileid int)
returns setof push_notifications language sql as $$
    select * from push_notifications where profileid = p_profileid order by createddate desc, pushnotifyid desc
$$;

-- The messages of a kind (@kind) app users sent the user: only unread ones where @flag is set; of blocked senders
-- (@blockedtype 1), of the others (0) or of all (null); current (@archive 0), archived (1) or both (other).
create function mobile_app_messages(p_kind text, p_flag boolean, p_userid int, p_blockedtype int, p_archive int)
returns setof messages language sql as $$
    select * from messages m
    where m.userid = p_userid and m.moduletype = p_kind and (not p_flag or not m.isread)
      and (p_blockedtype is null or m.isblocked = (p_blockedtype = 1))
      and (p_archive is null or p_archive not in (0, 1) or m.isarchive = (p_archive = 1))
    order by m.createddate desc, m.msg_id desc
$$;

-- The user's message of a kind @id (where @id is 0, those of the sender @contactid), marked read where @flag is set;
-- @archive '1' only where archived, '0' only where current.
create function mobile_app_message_select(p_kind text, p_userid int, p_contactid int, p_flag boolean, p_id int,
    p_archive varchar)
returns setof messages language plpgsql as $$
begin
    if p_flag then
        update messages m set isread = true
        where m.userid = p_userid and m.moduletype = p_kind
          and (m.msg_id = p_id or (p_id = 0 and m.contactid = p_contactid));
    end if;
    return query select * from messages m
        where m.userid = p_userid and m.moduletype = p_kind
          and (m.msg_id = p_id or (p_id = 0 and m.contactid = p_contactid))
          and (coalesce(p_archive, '') not in ('0', '1') or m.isarchive = (p_archive = '1'))
        order by m.createddate desc, m.msg_id desc;
end
$$;

create function usp_getmobilenewsletteralerts(p_flag boolean, p_userid int, p_blockedtype int default null,
    p_archive int default 0)
returns setof messages language sql as $$
    select * from mobile_app_messages('Newsletter', p_flag, p_userid, p_blockedtype, p_archive)
$$;

create function usp_selectmobilenewsletters(p_userid int, p_contactid int, p_flag boolean, p_id int,
    p_archive varchar default null)
returns setof messages language sql as $$
    select * from mobile_app_message_select('Newsletter', p_userid, p_contactid, p_flag, p_id, p_archive)
$$;

create function usp_getmobiletips(p_flag boolean, p_userid int, p_blockedtype int default null,
    p_archivetype int default 0)
returns setof messages language sql as $$
    select * from mobile_app_messages('Tip', p_flag, p_userid, p_blockedtype, p_archivetype)
$$;

create function usp_selectmobiletips(p_userid int, p_contactid int, p_flag boolean, p_id int)
returns setof messages language sql as $$
    select * from mobile_app_message_select('Tip', p_userid, p_contactid, p_flag, p_id, null)
$$;

-- The calls app users made through the profile's call add-ons of a kind (@kind: the button type): all of them of the
-- read state @isread and archive state @isarchive (0 current, 1 archived; null or other: either), or the one call
-- @historyid.
create function call_histories(p_kind text, p_isallitem boolean, p_historyid int, p_profileid int, p_isread boolean,
    p_isarchive int)
returns setof call_addons_history language sql as $$
    select h.* from call_addons_history h
    where h.profileid = p_profileid
      and exists (select 1 from user_custom_modules c where c.usermoduleid = h.usermoduleid and c.buttontype = p_kind)
      and case when p_isallitem
               then (p_isread is null or h.isread = p_isread)
                and (p_isarchive is null or p_isarchive not in (0, 1) or h.isarchive = (p_isarchive = 1))
               else h.calladdonshistoryid = p_historyid end
    order by h.createddate desc, h.calladdonshistoryid desc
$$;

create function usp_getallpubliccallshistory(p_isallitem boolean, p_historyid int, p_profileid int,
    p_isread boolean default null, p_isarchive boolean default null)
returns setof call_addons_history language sql as $$
    select * from call_histories('PublicCall', p_isallitem, p_historyid, p_profileid, p_isread, p_isarchive::int)
$$;

create function usp_getallprivatecallshistory(p_isallitem boolean, p_historyid int, p_profileid int,
    p_isread boolean default null, p_isarchive int default 0)
returns setof call_addons_history language sql as $$
    select * from call_histories('PrivateCall', p_isallitem, p_historyid, p_profileid, p_isread, p_isarchive)
$$;

create function usp_deletepubliccallhistory(p_historyid int)
returns void language sql as $$
    delete from call_addons_history h
    where h.calladdonshistoryid = p_historyid
      and exists (select 1 from user_custom_modules c where c.usermoduleid = h.usermoduleid and c.buttontype = 'PublicCall')
$$;

create function usp_getdashboardflow(p_userid int, p_loggeduser int)
returns setof dashboard_flows language sql as $$
    select * from dashboard_flows where userid = p_userid and loggeduser = p_loggeduser
$$;

-- Sets the step (@Type) the user's dashboard flow has reached, as the signed-in user sees it.
create function usp_updatedashboardflow(p_userid int, p_type int, p_loggeduser int)
returns void language plpgsql as $$
begin
    update dashboard_flows f set type = p_type, modifieddate = now()
    where f.userid = p_userid and f.loggeduser = p_loggeduser;
    if not found then
        insert into dashboard_flows (userid, loggeduser, type) values (p_userid, p_loggeduser, p_type);
    end if;
end
$$;

-- The invoices (orders) of the profile, the latest first.
create function usp_getinvoicedetailsbyprofileid(p_profileid int)
returns table (orderid int, profileid int, userid int, subcribeid int, subname varchar, price numeric,
    ecitycost numeric, einduscost numeric, disccode varchar, discamount numeric, totalamount numeric, tax numeric,
    billamount numeric, period int, startdate date, enddate date, address1 varchar, address2 varchar, city varchar,
    statename varchar, zipcode varchar, country varchar, ptype varchar, isactive boolean, status varchar,
    createddate timestamp, profilename varchar, email varchar, firstname varchar, lastname varchar)
language sql as $$
    select o.orderid, o.profileid, o.userid, o.subcribeid, s.subname, o.price, o.ecitycost, o.einduscost, o.disccode,
        o.discamount, o.totalamount, o.tax, o.billamount, o.period, o.startdate, o.enddate, o.address1, o.address2,
        o.city, o.statename, o.zipcode, o.country, o.ptype, o.isactive, o.status, o.createddate, b.profilename,
        b.email, u.firstname, u.lastname
    from profile_orders o
    left join subscriptions s on s.subscriptionid = o.subcribeid
    left join business_profiles b on b.profileid = o.profileid
    left join users u on u.userid = o.userid
    where o.profileid = p_profileid
    order by o.createddate desc, o.orderid desc
$$;

-- The user with the first business profile the user has.
create function usp_getuserdtlsbyuserid(p_userid int)
returns table (userid int, username varchar, email varchar, firstname varchar, lastname varchar, address1 varchar,
    address2 varchar, city varchar, state varchar, zipcode varchar, country varchar, phone varchar, isactive boolean,
    status varchar, profileid int, profilename varchar)
language sql as $$
    select u.userid, u.username, u.email, u.firstname, u.lastname, u.address1, u.address2, u.city, u.state, u.zipcode,
        u.country, u.phone, u.isactive, u.status, b.profileid, b.profilename
    from users u
    left join lateral (select * from business_profiles p where p.userid = u.userid order by p.profileid limit 1) b on true
    where u.userid = p_userid
$$;

-- The latest @RowsCount unread messages of the kind @Source ('Newsletter', 'Tip') that app users sent the user.
create function usp_getmobilealertsfordesktop(p_source varchar, p_userid int, p_rowscount int)
returns setof messages language sql as $$
    select * from messages
    where userid = p_userid and lower(moduletype) = lower(p_source) and not isread and not isblocked
    order by createddate desc, msg_id desc
    limit greatest(p_rowscount, 0)
$$;

-- Deletes the message with its replies.
create function usp_delete_messages(p_messageid int)
returns void language sql as $$
    delete from messages where msg_id = p_messageid or parent_msg_id = p_messageid
$$;

-- The app's downloads in the days @StartDate to @EndDate (both whole) by device type; @TotalDownloads their number.
create function usp_getpiechartdata(p_profileid int, p_startdate timestamp, p_enddate timestamp,
    p_totaldownloads int default null)
returns table (devicetype varchar, devicecount int) language plpgsql as $$
begin
    return query select d.devicetype, count(*)::int from app_downloads d
        where d.profileid = p_profileid and d.createddate >= p_startdate::date and d.createddate < p_enddate::date + 1
        group by d.devicetype order by d.devicetype;
    perform set_config('out.totaldownloads', (select count(*) from app_downloads d where d.profileid = p_profileid
        and d.createddate >= p_startdate::date and d.createddate < p_enddate::date + 1)::text, true);
end
$$;

-- The app's opens in the days @StartDate to @EndDate (both whole) by device type; @TotalDownloads their number.
create function usp_getpiechartdataforopenreport(p_profileid int, p_startdate timestamp, p_enddate timestamp,
    p_totaldownloads int default null)
returns table (devicetype varchar, devicecount int) language plpgsql as $$
begin
    return query select o.devicetype, count(*)::int from app_opens o
        where o.profileid = p_profileid and o.createddate >= p_startdate::date and o.createddate < p_enddate::date + 1
        group by o.devicetype order by o.devicetype;
    perform set_config('out.totaldownloads', (select count(*) from app_opens o where o.profileid = p_profileid
        and o.createddate >= p_startdate::date and o.createddate < p_enddate::date + 1)::text, true);
end
$$;

-- Two row sets: the views of the profile's banner @BannerID in the days @StartDate to @EndDate (both whole) by
-- device type, and its clicks by device type; @TotalDownloads the number of views.
create function usp_getpiechartdataforbanneradreport(p_profileid int, p_startdate timestamp, p_enddate timestamp,
    p_bannerid int, p_totaldownloads int default null)
returns setof refcursor language plpgsql as $$
declare
    v_views refcursor;
    v_clicks refcursor;
begin
    open v_views for
        select v.devicetype, count(*)::int as devicecount from banner_ad_views v
        where v.profileid = p_profileid and v.bannerid = p_bannerid
          and v.createddate >= p_startdate::date and v.createddate < p_enddate::date + 1
        group by v.devicetype order by v.devicetype;
    return next v_views;
    open v_clicks for
        select v.devicetype, count(*)::int as devicecount from banner_ad_views v
        where v.profileid = p_profileid and v.bannerid = p_bannerid and v.isclick
          and v.createddate >= p_startdate::date and v.createddate < p_enddate::date + 1
        group by v.devicetype order by v.devicetype;
    return next v_clicks;
    perform set_config('out.totaldownloads', (select count(*) from banner_ad_views v
        where v.profileid = p_profileid and v.bannerid = p_bannerid
          and v.createddate >= p_startdate::date and v.createddate < p_enddate::date + 1)::text, true);
end
$$;
