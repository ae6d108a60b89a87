-- Procedures of src/BusinessDAL.ToolsAndProfileTabs.cs.

create function usp_deletetempmailinglistdetails(p_userid int)
returns void language sql as $$
    delete from temp_mailing_lists where userid = p_userid
$$;

-- Sets the profile's social network links (@ID, the acting user, is not stored).
create function usp_updatesocialnetworks(p_profile_id int, p_facebooklink varchar default null,
    p_fbfanpagelink varchar default null, p_linkdinlink varchar default null, p_twitterlink varchar default null,
    p_youtubelink varchar default null, p_instagramlink varchar default null, p_id int default 0)
returns void language sql as $$
    update business_profiles
    set facebooklink = p_facebooklink, fbfanpagelink = p_fbfanpagelink, linkdinlink = p_linkdinlink,
        twitterlink = p_twitterlink, youtubelink = p_youtubelink, instagramlink = p_instagramlink
    where profileid = p_profile_id
$$;

-- How many stored report inquiries have this name and email (the email in any case).
create function usp_checkcredentials(p_name varchar, p_email varchar)
returns table (count int) language sql as $$
    select count(*)::int from reports_inquiries r
    where trim(r.name) = p_name and lower(trim(r.email)) = lower(p_email)
$$;

create function usp_insertreportsinquiry(p_name varchar default null, p_email varchar default null)
returns void language sql as $$
    insert into reports_inquiries (name, email) values (p_name, p_email)
$$;

-- 1 and the contact's first name (@First_Name) where a contact of this email is in a group of this name, else 0.
create function usp_getreportinquirynameandgroupid(p_groupname varchar default null, p_email varchar default null,
    p_first_name varchar default null)
returns table (result int) language plpgsql as $$
declare
    v_name varchar;
    v_found boolean;
begin
    select c.firstname, true into v_name, v_found from user_contacts c
    where c.contactgroupname = p_groupname and lower(c.email) = lower(p_email)
    order by c.contactid limit 1;
    perform set_config('out.first_name', coalesce(v_name, ''), true);
    return query select case when v_found then 1 else 0 end;
end
$$;

-- Two row sets: the prices of the tools, and the labels of the packages of several tools.
create function usp_getpricingandmultitoollabels()
returns setof refcursor language plpgsql as $$
declare
    v_prices refcursor;
    v_labels refcursor;
begin
    open v_prices for select * from tool_prices order by orderno, toolid;
    return next v_prices;
    open v_labels for select * from package_labels order by package_number;
    return next v_labels;
end
$$;

-- Saves the user's pick of tools: the user's row, made where there is none.
create function usp_insertuserselectedtools(p_user_id int, p_iswebsite boolean, p_isflyers boolean, p_isupdate boolean,
    p_iscoupon boolean, p_iseventcalendar boolean, p_isautosend boolean, p_isappointmentcalendar boolean,
    p_issocialmedia_analytics boolean, p_iscustomdomain boolean, p_total_emails int, p_selected_emailscount int,
    p_islivechat boolean, p_isphonesupport boolean, p_iscontactmanager boolean, p_package_number int,
    p_isaccountsetup boolean, p_iscampaignsetup boolean)
returns void language sql as $$
    with changed as (
        update user_selected_tools
        set iswebsite = p_iswebsite, isflyers = p_isflyers, isupdate = p_isupdate, iscoupon = p_iscoupon,
            iseventcalendar = p_iseventcalendar, isautosend = p_isautosend, isappointmentcalendar = p_isappointmentcalendar,
            issocialmedia_analytics = p_issocialmedia_analytics, iscustomdomain = p_iscustomdomain,
            total_emails = p_total_emails, selected_emailscount = p_selected_emailscount, islivechat = p_islivechat,
            isphonesupport = p_isphonesupport, iscontactmanager = p_iscontactmanager, package_number = p_package_number,
            isaccountsetup = p_isaccountsetup, iscampaignsetup = p_iscampaignsetup
        where user_id = p_user_id
        returning id)
    insert into user_selected_tools (user_id, iswebsite, isflyers, isupdate, iscoupon, iseventcalendar, isautosend,
        isappointmentcalendar, issocialmedia_analytics, iscustomdomain, total_emails, selected_emailscount, islivechat,
        isphonesupport, iscontactmanager, package_number, isaccountsetup, iscampaignsetup)
    select p_user_id, p_iswebsite, p_isflyers, p_isupdate, p_iscoupon, p_iseventcalendar, p_isautosend,
        p_isappointmentcalendar, p_issocialmedia_analytics, p_iscustomdomain, p_total_emails, p_selected_emailscount,
        p_islivechat, p_isphonesupport, p_iscontactmanager, p_package_number, p_isaccountsetup, p_iscampaignsetup
    where not exists (select 1 from changed)
$$;

-- Keeps the transaction's text as sent (data, never run).
create function usp_inserttransactiondetails(p_transactionquery text default null)
returns void language sql as $$
    insert into transaction_details (transactionquery) values (p_transactionquery)
$$;

create function usp_getselectedtoolsbyuserid(p_user_id int)
returns setof user_selected_tools language sql as $$
    select * from user_selected_tools where user_id = p_user_id
$$;

-- The user's pick of tools once an upgrade changed it, with its price and discount.
create function usp_getupdatedselectedtoolsdetails(p_user_id int)
returns setof user_selected_tools language sql as $$
    select * from user_selected_tools where user_id = p_user_id and modifieddate is not null
$$;

-- Changes the user's pick of tools to the upgrade's, with its price and discount.
create function usp_updatenewlyselectedtools(p_user_id int, p_iswebsite boolean, p_isflyers boolean, p_isupdate boolean,
    p_iscoupon boolean, p_iseventcalendar boolean, p_isautosend boolean, p_isappointmentcalendar boolean,
    p_issocialmedia_analytics boolean, p_iscustomdomain boolean, p_total_emails int, p_selected_emailscount int,
    p_islivechat boolean, p_isphonesupport boolean, p_iscontactmanager boolean, p_package_number int,
    p_isaccountsetup boolean, p_iscampaignsetup boolean, p_total_price numeric default null, p_discount numeric default null)
returns void language sql as $$
    update user_selected_tools
    set iswebsite = p_iswebsite, isflyers = p_isflyers, isupdate = p_isupdate, iscoupon = p_iscoupon,
        iseventcalendar = p_iseventcalendar, isautosend = p_isautosend, isappointmentcalendar = p_isappointmentcalendar,
        issocialmedia_analytics = p_issocialmedia_analytics, iscustomdomain = p_iscustomdomain,
        total_emails = p_total_emails, selected_emailscount = p_selected_emailscount, total_price = p_total_price,
        discount = p_discount, islivechat = p_islivechat, isphonesupport = p_isphonesupport,
        iscontactmanager = p_iscontactmanager, package_number = p_package_number, isaccountsetup = p_isaccountsetup,
        iscampaignsetup = p_iscampaignsetup, modifieddate = now()
    where user_id = p_user_id
$$;

-- @ID, the acting user, is not stored.
create function usp_updatedomainflag(p_userid int, p_flag boolean, p_id int default 0)
returns void language sql as $$
    update users set domainflag = p_flag where userid = p_userid
$$;

create function usp_updateforwarddomainflag(p_userid int, p_flag boolean)
returns void language sql as $$
    update users set forwarddomainflag = p_flag where userid = p_userid
$$;

-- The items (subscriptions) bought for the profile as add-ons of the kind @flag.
create function usp_getitemsids(p_profileid int, p_flag int)
returns table (usersubscriptionid int, subsctype int) language sql as $$
    select s.usersubscriptionid, s.subsctype from user_subscriptions s
    where s.profileid = p_profileid and s.type = p_flag order by s.usersubscriptionid
$$;

-- The profile's bought add-ons that are still in force (not past their end date).
create function usp_checkpaiditems(p_profileid int)
returns setof user_subscriptions language sql as $$
    select * from user_subscriptions
    where profileid = p_profileid and enddate >= now() order by usersubscriptionid
$$;

-- Sets the user's emails level (the selected count) and what the increase costs.
create function usp_increaseemailslevel(p_userid int, p_selectedemailscount int, p_subcost numeric, p_subperiod int,
    p_cost int)
returns void language sql as $$
    update user_selected_tools
    set selected_emailscount = p_selectedemailscount, subcost = p_subcost, subperiod = p_subperiod, cost = p_cost
    where user_id = p_userid
$$;

-- Sets the text of the profile's join-my-mailing-list box, in its settings (made where it has none); @ID not stored.
create function usp_updatejoinmymailinglisttext(p_profileid int, p_joinmymailinglisttext text default null,
    p_id int default 0)
returns void language sql as $$
    with changed as (
        update profile_settings set joinmymailinglisttext = p_joinmymailinglisttext, modifieddate = now()
        where profileid = p_profileid
        returning settingsid)
    insert into profile_settings (profileid, joinmymailinglisttext)
    select p_profileid, p_joinmymailinglisttext where not exists (select 1 from changed)
$$;

-- 1 where the promo code is a stored discount code that is active and not expired, else 0.
create function usp_validatepromocode(p_promocode_name varchar default null)
returns table (valid int) language sql as $$
    select case when exists (select 1 from discounts d
                             where d.disccode = p_promocode_name and d.isactive
                               and (d.expirydate is null or d.expirydate >= current_date)) then 1 else 0 end
$$;

create function usp_updatedashbaordvideocheck(p_userid int, p_flag boolean)
returns void language sql as $$
    update user_subscriptions set isdashboardvideocheck = p_flag where userid = p_userid
$$;

create function usp_getdashboardsettingsdtlsbyprofileid(p_profileid int)
returns setof dashboard_settings language sql as $$
    select * from dashboard_settings where profileid = p_profileid order by settingsid
$$;

-- Saves the profile's dashboard settings: the row @SettingsId names, else the profile's row, else a new one.
create function usp_updatedashboardsettingsdtls(p_profileid int, p_iswebsite boolean, p_isflyers boolean,
    p_isupdate boolean, p_iscoupon boolean, p_iseventcalendar boolean, p_isautosend boolean, p_isappointments boolean,
    p_issocialmedia boolean, p_iscontacts boolean, p_settingsid int, p_isreports boolean, p_ismedia boolean,
    p_isupgrades boolean, p_ismessages boolean, p_ismobileapp boolean, p_isbulletins boolean, p_id int default 0)
returns void language plpgsql as $$
declare
    v_id int;
begin
    select d.settingsid into v_id from dashboard_settings d
    where (p_settingsid > 0 and d.settingsid = p_settingsid and d.profileid = p_profileid) or d.profileid = p_profileid
    order by (d.settingsid = p_settingsid) desc, d.settingsid limit 1;
    if v_id is null then
        insert into dashboard_settings (profileid, iswebsite, isflyers, isupdate, iscoupon, iseventcalendar, isautosend,
            isappointments, issocialmedia, iscontacts, isreports, ismedia, isupgrades, ismessages, ismobileapp,
            isbulletins, modifieduser)
        values (p_profileid, p_iswebsite, p_isflyers, p_isupdate, p_iscoupon, p_iseventcalendar, p_isautosend,
            p_isappointments, p_issocialmedia, p_iscontacts, p_isreports, p_ismedia, p_isupgrades, p_ismessages,
            p_ismobileapp, p_isbulletins, p_id);
    else
        update dashboard_settings d
        set iswebsite = p_iswebsite, isflyers = p_isflyers, isupdate = p_isupdate, iscoupon = p_iscoupon,
            iseventcalendar = p_iseventcalendar, isautosend = p_isautosend, isappointments = p_isappointments,
            issocialmedia = p_issocialmedia, iscontacts = p_iscontacts, isreports = p_isreports, ismedia = p_ismedia,
            isupgrades = p_isupgrades, ismessages = p_ismessages, ismobileapp = p_ismobileapp,
            isbulletins = p_isbulletins, modifieduser = p_id, modifieddate = now()
        where d.settingsid = v_id;
    end if;
end
$$;

-- Saves the profile's tab of this number: its name, id and order (@ID: the acting user).
create function usp_insert_update_profiletabs(p_profileid int, p_tabno int, p_tabname varchar default null,
    p_tabid varchar default null, p_orderno int default 0, p_id int default 0)
returns void language sql as $$
    with changed as (
        update profile_tabs
        set tabname = p_tabname, tabid = p_tabid, orderno = p_orderno, modifieduser = p_id, modifieddate = now()
        where profileid = p_profileid and tabno = p_tabno
        returning id)
    insert into profile_tabs (profileid, tabno, tabname, tabid, orderno, modifieduser)
    select p_profileid, p_tabno, p_tabname, p_tabid, p_orderno, p_id where not exists (select 1 from changed)
$$;

create function usp_getprofiletabsbyprofileid(p_profileid int)
returns setof profile_tabs language sql as $$
    select * from profile_tabs where profileid = p_profileid order by orderno, tabno
$$;

create function usp_getmastertabs(p_pageno varchar default null)
returns setof master_tabs language sql as $$
    select * from master_tabs where pageno = p_pageno order by orderno, tabno
$$;

-- The profile's photo @PhotoID is no longer its primary photo (@ImageNum is not needed to find it).
create function usp_removeprimaryflag(p_profileid int, p_imagenum int, p_photoid int, p_id int default 0)
returns void language sql as $$
    update profile_photos set photo_prime_flag = false, modifieduser = p_id, modifieddate = now()
    where profileid = p_profileid and profile_photo_id = p_photoid
$$;

create function usp_getusersubscriptionsbytype(p_userid int, p_subsctype int)
returns setof user_subscriptions language sql as $$
    select * from user_subscriptions where userid = p_userid and subsctype = p_subsctype order by usersubscriptionid
$$;

-- Records an add-on the user bought for the profile; returns its id.
create function inser_useraddons(p_profileid int, p_userid int, p_subscamount numeric, p_discount numeric,
    p_billableamount numeric, p_subsctype int, p_subperiod int, p_purchageorderid int, p_ordertotal numeric,
    p_orderbillableamt numeric, p_type int, p_enddate timestamp)
returns table (usersubscriptionid int) language sql as $$
    insert into user_subscriptions (profileid, userid, subscamount, discount, billableamount, subsctype, subperiod,
        purchageorderid, ordertotal, orderbillableamt, type, enddate)
    values (p_profileid, p_userid, p_subscamount, p_discount, p_billableamount, p_subsctype, p_subperiod,
        p_purchageorderid, p_ordertotal, p_orderbillableamt, p_type, p_enddate)
    returning usersubscriptionid
$$;

-- The vertical's top menu links that the package has (those of its number and below), in the lite version only
-- those made for it.
create function usp_getpackagemenulinks(p_packagenumber int, p_isliteversion boolean, p_vertical_name varchar default null)
returns setof menu_links language sql as $$
    select * from menu_links
    where parentid is null and isactive and vertical_name = p_vertical_name and packagenumber <= p_packagenumber
      and (isliteversion or not p_isliteversion)
    order by orderno, menuid
$$;

create function usp_getchildmenulinks(p_parentid int)
returns setof menu_links language sql as $$
    select * from menu_links where parentid = p_parentid and isactive order by orderno, menuid
$$;
