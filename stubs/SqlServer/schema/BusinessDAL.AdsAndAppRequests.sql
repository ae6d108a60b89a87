-- Procedures of src/BusinessDAL.AdsAndAppRequests.cs.

-- Saves a banner ad of the profile: a new one where @BannerAdId is 0, else the one it names.
create function usp_insert_bannerads(p_banneradid int, p_profileid int, p_userid int, p_orderno int,
    p_isappdisplay boolean, p_createduser int, p_hyperlinkurl varchar default null, p_adtimespan varchar default null)
returns void language plpgsql as $$
begin
    if p_banneradid > 0 then
        update banner_ads
        set profileid = p_profileid, userid = p_userid, hyperlinkurl = p_hyperlinkurl, orderno = p_orderno,
            adtimespan = p_adtimespan, isappdisplay = p_isappdisplay, modifieduser = p_createduser, modifieddate = now()
        where banneradid = p_banneradid and not issponsor;
    else
        insert into banner_ads (profileid, userid, hyperlinkurl, orderno, adtimespan, isappdisplay, createduser)
        values (p_profileid, p_userid, p_hyperlinkurl, p_orderno, p_adtimespan, p_isappdisplay, p_createduser);
    end if;
end
$$;

-- Saves a sponsor's ad (@UserId the sponsor) as usp_insert_bannerads saves a banner ad.
create function usp_insert_sponsor(p_banneradid int, p_profileid int, p_userid int, p_orderno int,
    p_isappdisplay boolean, p_createduser int, p_isadmob boolean, p_hyperlinkurl varchar default null,
    p_adtimespan varchar default null)
returns void language plpgsql as $$
begin
    if p_banneradid > 0 then
        update banner_ads
        set profileid = p_profileid, userid = p_userid, hyperlinkurl = p_hyperlinkurl, orderno = p_orderno,
            adtimespan = p_adtimespan, isappdisplay = p_isappdisplay, isadmob = p_isadmob,
            modifieduser = p_createduser, modifieddate = now()
        where banneradid = p_banneradid and issponsor;
    else
        insert into banner_ads (profileid, userid, hyperlinkurl, orderno, adtimespan, isappdisplay, issponsor, isadmob,
            createduser)
        values (p_profileid, p_userid, p_hyperlinkurl, p_orderno, p_adtimespan, p_isappdisplay, true, p_isadmob,
            p_createduser);
    end if;
end
$$;

-- The ad (banner or sponsor's) while it is not deleted.
create function usp_getbanneradbyid(p_banneradid int)
returns setof banner_ads language sql as $$
    select * from banner_ads where banneradid = p_banneradid and isactive
$$;

create function usp_updatebanneraddelete(p_banneradid int, p_modifieduser int)
returns void language sql as $$
    update banner_ads set isactive = false, modifieduser = p_modifieduser, modifieddate = now()
    where banneradid = p_banneradid and not issponsor and isactive
$$;

create function usp_updatesponsoraddelete(p_banneradid int, p_modifieduser int)
returns void language sql as $$
    update banner_ads set isactive = false, modifieduser = p_modifieduser, modifieddate = now()
    where banneradid = p_banneradid and issponsor and isactive
$$;

-- Sets whether the profile's sponsor ad shows in the app, its AdMob flag and its place.
create function usp_updatesponsoradappdisplay(p_bananeradid int, p_appdisplay boolean, p_modifieduser int,
    p_isadmob boolean, p_orderno int, p_profileid int)
returns void language sql as $$
    update banner_ads
    set isappdisplay = p_appdisplay, isadmob = p_isadmob, orderno = p_orderno, modifieduser = p_modifieduser,
        modifieddate = now()
    where banneradid = p_bananeradid and profileid = p_profileid and issponsor
$$;

-- Whether the user has a sponsor ad that is not deleted.
create function usp_checkingissponsorforbannerads(p_associateuserid int)
returns table (issponsor boolean) language sql as $$
    select exists (select 1 from banner_ads where userid = p_associateuserid and issponsor and isactive)
$$;

-- The sponsor ads that are not deleted, each with its sponsor (the user).
create function usp_getsponsoradusers()
returns table (banneradid int, profileid int, userid int, username varchar, firstname varchar, lastname varchar,
    email varchar, hyperlinkurl varchar, orderno int, isappdisplay boolean, isadmob boolean) language sql as $$
    select a.banneradid, a.profileid, u.userid, u.username, u.firstname, u.lastname, u.email, a.hyperlinkurl, a.orderno,
        a.isappdisplay, a.isadmob
    from banner_ads a join users u on u.userid = a.userid
    where a.issponsor and a.isactive
    order by u.firstname, u.lastname, u.userid, a.orderno, a.banneradid
$$;

create function ser_insertsilentpushmessages(p_profile_id int, p_publish_date timestamp, p_sent_flag boolean,
    p_contenttype_id int default null, p_contenttype varchar default null, p_actiontype varchar default null)
returns void language sql as $$
    insert into silent_push_messages (profile_id, publish_date, sent_flag, contenttype_id, contenttype, actiontype)
    values (p_profile_id, p_publish_date, p_sent_flag, p_contenttype_id, p_contenttype, p_actiontype)
$$;

-- The button of the invitation, where the device (@UniqueID) is the invitation's.
create function usp_m_getbuttontypebyinvitationid(p_invitationid int, p_uniqueid varchar default null)
returns table (invitationid int, pid int, usermoduleid int, buttontype varchar, status varchar, isactive boolean,
    tabname varchar, appicon varchar) language sql as $$
    select i.invitationid, i.pid, i.usermoduleid, coalesce(i.buttontype, m.buttontype), i.status, i.isactive,
        m.tabname, m.appicon
    from private_module_invitations i left join user_custom_modules m on m.usermoduleid = i.usermoduleid
    where i.invitationid = p_invitationid and i.uniqueid = p_uniqueid
$$;

create function usp_getbusinessprofilebyprofileid(p_profile_id int)
returns setof business_profiles language sql as $$
    select * from business_profiles where profileid = p_profile_id
$$;

-- Saves a client's request for a branded app order: a new one where @BrandedApp_RequestID is 0, else the one it
-- names (a value not sent keeps what is stored).
create function usp_insert_update_brandedapprequest(p_brandedapp_requestid int, p_brandedapp_orderid int,
    p_userid int, p_profileid int, p_apporderstatusid int, p_assigned_cs int, p_logo varchar default null,
    p_appicon varchar default null, p_appdescription varchar default null, p_splashcotent varchar default null,
    p_appshortdescription varchar default null, p_appkeywords varchar default null, p_appupdate varchar default null,
    p_appstoreicon varchar default null, p_printableappstoreicon varchar default null,
    p_appdisplayname varchar default null, p_backgroundicon varchar default null, p_requestaction varchar default null,
    p_logonotes varchar default null, p_appnamenotes varchar default null, p_splashnotes varchar default null,
    p_shortdescnotes varchar default null, p_descnotes varchar default null, p_keywordsnotes varchar default null,
    p_appupdatenotes varchar default null)
returns void language plpgsql as $$
begin
    if p_brandedapp_requestid > 0 then
        update branded_app_requests r
        set brandedapp_orderid = p_brandedapp_orderid, userid = p_userid, profileid = p_profileid,
            apporderstatusid = p_apporderstatusid, assigned_cs = coalesce(p_assigned_cs, r.assigned_cs),
            logo = coalesce(p_logo, r.logo), appicon = coalesce(p_appicon, r.appicon),
            appdescription = coalesce(p_appdescription, r.appdescription),
            splashcotent = coalesce(p_splashcotent, r.splashcotent),
            appshortdescription = coalesce(p_appshortdescription, r.appshortdescription),
            appkeywords = coalesce(p_appkeywords, r.appkeywords), appupdate = coalesce(p_appupdate, r.appupdate),
            appstoreicon = coalesce(p_appstoreicon, r.appstoreicon),
            printableappstoreicon = coalesce(p_printableappstoreicon, r.printableappstoreicon),
            appdisplayname = coalesce(p_appdisplayname, r.appdisplayname),
            backgroundicon = coalesce(p_backgroundicon, r.backgroundicon),
            requestaction = coalesce(p_requestaction, r.requestaction), logonotes = coalesce(p_logonotes, r.logonotes),
            appnamenotes = coalesce(p_appnamenotes, r.appnamenotes), splashnotes = coalesce(p_splashnotes, r.splashnotes),
            shortdescnotes = coalesce(p_shortdescnotes, r.shortdescnotes), descnotes = coalesce(p_descnotes, r.descnotes),
            keywordsnotes = coalesce(p_keywordsnotes, r.keywordsnotes),
            appupdatenotes = coalesce(p_appupdatenotes, r.appupdatenotes), modifieddate = now()
        where r.brandedapp_requestid = p_brandedapp_requestid;
    else
        insert into branded_app_requests (brandedapp_orderid, userid, profileid, logo, appicon, appdescription,
            splashcotent, appshortdescription, appkeywords, appupdate, apporderstatusid, assigned_cs, appstoreicon,
            printableappstoreicon, appdisplayname, backgroundicon, requestaction, logonotes, appnamenotes, splashnotes,
            shortdescnotes, descnotes, keywordsnotes, appupdatenotes)
        values (p_brandedapp_orderid, p_userid, p_profileid, p_logo, p_appicon, p_appdescription, p_splashcotent,
            p_appshortdescription, p_appkeywords, p_appupdate, p_apporderstatusid, p_assigned_cs, p_appstoreicon,
            p_printableappstoreicon, p_appdisplayname, p_backgroundicon, p_requestaction, p_logonotes, p_appnamenotes,
            p_splashnotes, p_shortdescnotes, p_descnotes, p_keywordsnotes, p_appupdatenotes);
    end if;
end
$$;

-- The statuses of the request: its own stage, then the further statuses recorded for it, the earliest first.
create function usp_getapporderstatusbybrandedapprequestid(p_brandedapp_requestid int)
returns table (brandedapp_requestid int, brandedapp_orderid int, statusid int, statusname varchar, assigned_cs int,
    requestaction varchar, createddate timestamp) language sql as $$
    select r.brandedapp_requestid, r.brandedapp_orderid, r.apporderstatusid, s.statusname, r.assigned_cs,
        r.requestaction, r.createddate
    from branded_app_requests r left join branded_app_statuses s on s.statusid = r.apporderstatusid
    where r.brandedapp_requestid = p_brandedapp_requestid
    union all
    select a.brandedapp_requestid, a.brandedapp_orderid, a.statusid, s.statusname, null, null, a.createddate
    from branded_app_additional_statuses a left join branded_app_statuses s on s.statusid = a.statusid
    where a.brandedapp_requestid = p_brandedapp_requestid
    order by 7, 3
$$;

-- A new unique code that no profile has yet (for business_profiles.uniquecode).
create function usp_getuniqueprofileid()
returns table (uniqueprofileid varchar) language plpgsql as $$
declare
    v_code varchar;
begin
    loop
        v_code := upper(substr(md5(random()::text || clock_timestamp()::text), 1, 8));
        exit when not exists (select 1 from business_profiles b where upper(b.uniquecode) = v_code);
    end loop;
    return query select v_code;
end
$$;

-- The number of the profile's call contacts who take text messages: with a mobile number, active, not deleted and
-- not unsubscribed.
create function usp_getcalltotalsmsoptins(p_profileid int)
returns table (smsoptins int) language sql as $$
    select count(*)::int from call_index_contacts
    where profileid = p_profileid and coalesce(mobilenumber, '') <> '' and isactive and not isdeleted
      and not isemail_sms_unsubscribe
$$;

-- The owner of the profile, with the account details that its upgrade carries over.
create function usp_getisaupgradeusers(p_pid int)
returns table (userid int, username varchar, email varchar, firstname varchar, lastname varchar, phone varchar,
    vertical varchar, country varchar, isfree boolean, profileid int, profilename varchar) language sql as $$
    select u.userid, u.username, u.email, u.firstname, u.lastname, u.phone, u.vertical, u.country, u.isfree,
        b.profileid, b.profilename
    from business_profiles b join users u on u.userid = b.userid
    where b.profileid = p_pid
$$;

-- 1 where the user name is taken on the site of the vertical and country (a user without either counts for
-- every one), else 0.
create function checkusernameanddomainname(p_username varchar default null, p_vertical varchar default null,
    p_country varchar default null)
returns table (isexists int) language sql as $$
    select (exists (select 1 from users u
                    where lower(u.username) = lower(p_username)
                      and coalesce(u.vertical, p_vertical) = p_vertical
                      and coalesce(u.country, p_country) = p_country))::int
$$;

-- 1 where the profile's owner has a free account (the upgrade message shows), else 0.
create function usp_checkupgradeaccountshowmessage(p_pid int)
returns table (showmessage int) language sql as $$
    select (exists (select 1 from business_profiles b join users u on u.userid = b.userid
                    where b.profileid = p_pid and u.isfree))::int
$$;

create function usp_getweblinksbycategoryid(p_category_id int)
returns setof web_links language sql as $$
    select * from web_links where weblinkcatid = p_category_id order by orderno nulls last, linkid
$$;

-- Records a step of a content item's approval; returns its id.
create function usp_insertapprovalproccessdetails(p_publish_date timestamp, p_uid int, p_surveyid int,
    p_businessupdateid int, p_eventid int, p_customid int, p_bulletinid int, p_userid int, p_remarks varchar default null,
    p_initials varchar default null, p_hdnprocess varchar default null,
    p_idtype varchar default null, p_calendertype varchar default null)
returns table (id int) language sql as $$
    insert into approval_process_details (remarks, publish_date, uid, initials, userid, surveyid, hdnprocess, idtype,
        businessupdateid, eventid, customid, calendertype, bulletinid)
    values (p_remarks, p_publish_date, p_uid, p_initials, p_userid, p_surveyid, p_hdnprocess, p_idtype,
        p_businessupdateid, p_eventid, p_customid, p_calendertype, p_bulletinid)
    returning id
$$;

-- The rows @Start to @End (from 1, the latest first) of the profile's activity log, of users of the vertical (a user
-- without one counts for every vertical).
create function usp_getmanagecontentactivitylogs_dashboard(p_profileid int, p_start int, p_end int,
    p_vertical varchar default null)
returns table (rownumber int, activityid int, description text, navigationlink varchar, userid int, profileid int,
    createddate timestamp, createdby int, firstname varchar, lastname varchar) language sql as $$
    select * from (
        select (row_number() over (order by a.createddate desc, a.activityid desc))::int as rn, a.activityid, a.description,
            a.navigationlink, a.userid, a.profileid, a.createddate, a.createdby, u.firstname, u.lastname
        from activity_logs a left join users u on u.userid = a.userid
        where a.profileid = p_profileid and coalesce(u.vertical, p_vertical) is not distinct from p_vertical) l
    where l.rn between p_start and p_end
    order by 1
$$;

-- The log entry with its user's name; @DomainName is not needed to find it.
create function usp_getmanagecontentactivitylogs(p_activityid int, p_domainname varchar default null)
returns table (activityid int, description text, navigationlink varchar, userid int, profileid int,
    createddate timestamp, createdby int, firstname varchar, lastname varchar) language sql as $$
    select a.activityid, a.description, a.navigationlink, a.userid, a.profileid, a.createddate, a.createdby,
        u.firstname, u.lastname
    from activity_logs a left join users u on u.userid = a.userid
    where a.activityid = p_activityid
$$;

-- Sets the amounts, renewal date, discount code and period of the recurring order @SubOrderID (an order_details row).
create function usp_updaterecurringdetails(p_suborderid int, p_discount numeric, p_billableamt numeric,
    p_totalamt numeric, p_cuserid int, p_expirationdate timestamp, p_subperiod int, p_discountcode varchar default null)
returns void language sql as $$
    update order_details
    set discount_amount = p_discount, billable_amount = p_billableamt, total_amount = p_totalamt,
        renewal_date = p_expirationdate, discount_code = p_discountcode, subscription_period = p_subperiod
    where orderdetailsid = p_suborderid
$$;

-- The profile's orders of the request type, the latest first.
create function usp_getorderdetailsbypid(p_pid int, p_requesttype int)
returns setof order_details language sql as $$
    select * from order_details where profileid = p_pid and request_type = p_requesttype
    order by orderdetailsid desc
$$;

-- Saves the user's billing details for the profile: new ones where @BillingInfoID is 0, else the ones it names.
create function usp_insertupdatebillinginfo(p_userid int, p_profileid int, p_billinginfoid int, p_addressid int,
    p_name varchar default null, p_lastname varchar default null, p_mailid varchar default null,
    p_address1 varchar default null, p_address2 varchar default null, p_citycapital varchar default null,
    p_city varchar default null, p_zipcode varchar default null)
returns void language plpgsql as $$
begin
    if p_billinginfoid > 0 then
        update billing_infos
        set userid = p_userid, profileid = p_profileid, addressid = p_addressid, name = p_name, lastname = p_lastname,
            mailid = p_mailid, address1 = p_address1, address2 = p_address2, citycapital = p_citycapital, city = p_city,
            zipcode = p_zipcode, modifieddate = now()
        where billinginfoid = p_billinginfoid;
    else
        insert into billing_infos (userid, profileid, addressid, name, lastname, mailid, address1, address2,
            citycapital, city, zipcode)
        values (p_userid, p_profileid, p_addressid, p_name, p_lastname, p_mailid, p_address1, p_address2,
            p_citycapital, p_city, p_zipcode);
    end if;
end
$$;

-- The user's invoices (orders), the latest first, each with its plan and the billing details of its profile.
create function usp_getinvoicedetails(p_userid int)
returns table (orderid int, profileid int, userid int, subcribeid int, subname varchar, price numeric,
    disccode varchar, discamount numeric, totalamount numeric, tax numeric, billamount numeric, period int,
    startdate date, enddate date, isactive boolean, status varchar, createddate timestamp, profilename varchar,
    billinginfoid int, name varchar, lastname varchar, mailid varchar, address1 varchar, address2 varchar,
    citycapital varchar, city varchar, zipcode varchar) language sql as $$
    select o.orderid, o.profileid, o.userid, o.subcribeid, s.subname, o.price, o.disccode, o.discamount, o.totalamount,
        o.tax, o.billamount, o.period, o.startdate, o.enddate, o.isactive, o.status, o.createddate, b.profilename,
        bi.billinginfoid, bi.name, bi.lastname, bi.mailid, bi.address1, bi.address2, bi.citycapital, bi.city, bi.zipcode
    from profile_orders o
    left join subscriptions s on s.subscriptionid = o.subcribeid
    left join business_profiles b on b.profileid = o.profileid
    left join lateral (select * from billing_infos i where i.userid = o.userid and i.profileid = o.profileid
                       order by i.billinginfoid desc limit 1) bi on true
    where o.userid = p_userid
    order by o.orderid desc
$$;
