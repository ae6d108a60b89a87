-- Procedures of src/BusinessDAL.AffiliatesAndGeneralTab.cs.

-- The order with its plan, profile and user, for its invoice.
create function usp_getinvoicedetailsbyid(p_orderid int)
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
    where o.orderid = p_orderid
$$;

-- The plan (@SubscriptionTypeID is its subscription id) that an invoice is drawn for.
create function usp_getinvoicedetailsbyid_new(p_subscriptiontypeid int)
returns setof subscriptions language sql as $$
    select * from subscriptions where subscriptionid = p_subscriptiontypeid
$$;

-- Links the affiliate's profile to the profile; returns the link's id.
create function usp_addprofile_affiliates(p_userid int, p_profileid int, p_affiliateid int, p_uniqueid varchar default null)
returns table (profile_affiliate_id int) language sql as $$
    insert into profile_affiliates (profileid, affiliateid, userid, uniqueid)
    values (p_profileid, p_affiliateid, p_userid, p_uniqueid)
    returning profile_affiliate_id
$$;

-- Marks the invitation of this unique id accepted by the receiving profile; returns its id, no row for an unknown id.
create function usp_updateaffinvstatus(p_uniqueid varchar, p_receiveprofileid int)
returns table (invitationid int) language sql as $$
    update affiliate_invitations i set receiveprofileid = p_receiveprofileid, status = 'Accepted'
    where i.uniqueid = p_uniqueid
    returning i.invitationid
$$;

create function usp_getreceiveprofileidbyinvitationid(p_invitation_id int)
returns table (receiveprofileid int) language sql as $$
    select receiveprofileid from affiliate_invitations where invitationid = p_invitation_id
$$;

create function usp_getprofileidbyinvitationid(p_invitation_id int)
returns table (profileid int) language sql as $$
    select profileid from affiliate_invitations where invitationid = p_invitation_id
$$;

-- Saves the invited affiliate's business profile (a new one where @ProfileID is 0, else the one it names) and,
-- for a new one, records the invitation from @AffiliateProfileId under the lead code; returns the profile's id.
create function usp_addaffiliateuserbusinessprofile1(p_profilename varchar, p_websitename varchar, p_email varchar,
    p_description varchar, p_address1 varchar, p_address2 varchar, p_city varchar, p_state varchar, p_country varchar,
    p_categories varchar, p_catlistvals varchar, p_zipcode varchar, p_phone1 varchar, p_searchcities varchar,
    p_searchstates varchar, p_status varchar, p_membership int, p_userid int, p_profileid int, p_isactive boolean,
    p_affiliateprofileid int, p_leadcode varchar default null)
returns table (profileid int) language plpgsql as $$
declare
    v_id int := save_business_profile(p_profileid, p_profilename, p_websitename, p_email, p_description, p_address1,
        p_address2, p_city, p_state, p_country, p_categories, p_catlistvals, p_zipcode, p_phone1, p_searchcities,
        p_searchstates, p_status, p_membership, p_userid, p_isactive);
begin
    update business_profiles b set affiliateprofileid = p_affiliateprofileid, leadcode = p_leadcode
    where b.profileid = v_id;
    if p_profileid <= 0 then
        insert into affiliate_invitations (profileid, sendto, userid, uniqueid, status)
        values (p_affiliateprofileid, p_email, p_userid, p_leadcode, 'Pending');
    end if;
    return query select v_id;
end
$$;

create function usp_getprofilesettingsbyprofileid(p_profileid int)
returns setof profile_settings language sql as $$
    select * from profile_settings where profileid = p_profileid order by settingsid
$$;

-- Saves the profile's settings: the row @SettingsID names, else the profile's own row, else a new one; returns
-- its id. @ID, the acting user, is not stored.
create function usp_insertprofilesettings(p_profileid int, p_addressflag boolean, p_cityflag boolean,
    p_stateflag boolean, p_zipflag boolean, p_contactflag boolean, p_faxflag boolean, p_reviewflag boolean,
    p_joinmailinglistflag boolean, p_generaltabflag boolean, p_tabname varchar default null, p_settingsid int default 0,
    p_addldesc boolean default false, p_businessdays boolean default false, p_bgmplayerenabled boolean default false,
    p_bgmusicpalyonoff boolean default false, p_eventcal boolean default false, p_id int default 0)
returns table (settingsid int) language plpgsql as $$
declare
    v_id int;
begin
    select s.settingsid into v_id from profile_settings s
    where (p_settingsid > 0 and s.settingsid = p_settingsid) or s.profileid = p_profileid
    order by (s.settingsid = p_settingsid) desc, s.settingsid limit 1;
    if v_id is null then
        insert into profile_settings (profileid, addressflag, cityflag, stateflag, zipflag, contactflag, faxflag,
            reviewflag, joinmailinglistflag, generaltabflag, tabname, addldesc, businessdays, bgmplayerenabled,
            bgmusicpalyonoff, eventcal)
        values (p_profileid, p_addressflag, p_cityflag, p_stateflag, p_zipflag, p_contactflag, p_faxflag, p_reviewflag,
            p_joinmailinglistflag, p_generaltabflag, p_tabname, p_addldesc, p_businessdays, p_bgmplayerenabled,
            p_bgmusicpalyonoff, p_eventcal)
        returning profile_settings.settingsid into v_id;
    else
        update profile_settings s
        set profileid = p_profileid, addressflag = p_addressflag, cityflag = p_cityflag, stateflag = p_stateflag,
            zipflag = p_zipflag, contactflag = p_contactflag, faxflag = p_faxflag, reviewflag = p_reviewflag,
            joinmailinglistflag = p_joinmailinglistflag, generaltabflag = p_generaltabflag, tabname = p_tabname,
            addldesc = p_addldesc, businessdays = p_businessdays, bgmplayerenabled = p_bgmplayerenabled,
            bgmusicpalyonoff = p_bgmusicpalyonoff, eventcal = p_eventcal, modifieddate = now()
        where s.settingsid = v_id;
    end if;
    return query select v_id;
end
$$;

-- The users of this email with their business profiles.
create function usp_getuserprofileidtoauthenticate(p_emailid varchar)
returns table (userid int, username varchar, email varchar, firstname varchar, lastname varchar, isactive boolean,
    profileid int, profilename varchar, profileactive boolean) language sql as $$
    select u.userid, u.username, u.email, u.firstname, u.lastname, u.isactive, b.profileid, b.profilename, b.isactive
    from users u left join business_profiles b on b.userid = u.userid
    where lower(u.email) = lower(p_emailid)
    order by u.userid, b.profileid
$$;

create function usp_getprofileaffiliatescount(p_profileid int)
returns table (affiliatescount int) language sql as $$
    select count(*)::int from profile_affiliates where profileid = p_profileid
$$;

-- The main category of the industry (the industry's own name where it is a main category); no row if unknown.
create function usp_getprofileindustrycategory(p_industry_name varchar)
returns table (categoryname varchar) language sql as $$
    select coalesce(p.categoryname, c.categoryname)
    from categories c left join categories p on p.categoryid = c.parentid
    where lower(c.categoryname) = lower(p_industry_name)
    order by c.categoryid limit 1
$$;

-- Sets the profile's industries: their ids as its category list values, their names as its categories.
create function usp_managebusinesscitiesandindustries2(p_profileid int, p_userid int, p_industryids varchar default null,
    p_industrynames varchar default null)
returns void language sql as $$
    update business_profiles set catlistvals = p_industryids, categories = p_industrynames where profileid = p_profileid
$$;

-- Sets the cities, states, city-state pairs and zip codes the profile is found in.
create function usp_managebusinesscitiesandindustries1(p_profileid int, p_userid int, p_searchcities varchar default null,
    p_searchstates varchar default null, p_searchcity_state varchar default null, p_searchzipcodes varchar default null)
returns void language sql as $$
    update business_profiles
    set searchcities = p_searchcities, searchstates = p_searchstates, searchcity_state = p_searchcity_state,
        searchzipcodes = p_searchzipcodes
    where profileid = p_profileid
$$;

-- Records a new or upgraded order of the profile, active as @Active_flag says; returns its id.
create function usp_addbusinessprofileorder1(p_profileid int, p_userid int, p_subcribeid int, p_price numeric,
    p_ecitycost numeric, p_einduscost numeric, p_disccode varchar default null, p_discamount numeric default 0,
    p_totalamount numeric default 0, p_tax numeric default 0, p_active_flag boolean default false,
    p_billamount numeric default 0, p_period int default 0, p_startdate timestamp default null,
    p_enddate timestamp default null, p_address1 varchar default null, p_address2 varchar default null,
    p_city varchar default null, p_statename varchar default null, p_zipcode varchar default null,
    p_country varchar default null, p_ptype varchar default null, p_ccnumber varchar default null,
    p_ccname varchar default null, p_ccmonth varchar default null, p_ccyear varchar default null)
returns table (orderid int) language sql as $$
    insert into profile_orders (profileid, userid, subcribeid, price, ecitycost, einduscost, disccode, discamount,
        totalamount, tax, isactive, status, billamount, period, startdate, enddate, address1, address2, city,
        statename, zipcode, country, ptype, ccnumber, ccname, ccmonth, ccyear)
    values (p_profileid, p_userid, p_subcribeid, p_price, p_ecitycost, p_einduscost, p_disccode, p_discamount,
        p_totalamount, p_tax, p_active_flag, case when p_active_flag then 'Active' else 'Pending' end, p_billamount,
        p_period, p_startdate::date, p_enddate::date, p_address1, p_address2, p_city, p_statename, p_zipcode,
        p_country, p_ptype, p_ccnumber, p_ccname, nullif(p_ccmonth, '')::int, nullif(p_ccyear, '')::int)
    returning orderid
$$;

-- The profile with its latest order and that order's plan.
create function usp_getprofilesubscriptiondetails(p_profileid int)
returns table (profileid int, userid int, profilename varchar, email varchar, membership int, isactive boolean,
    status varchar, orderid int, subcribeid int, subname varchar, period int, billamount numeric, startdate date,
    enddate date, orderactive boolean, orderstatus varchar) language sql as $$
    select b.profileid, b.userid, b.profilename, b.email, b.membership, b.isactive, b.status, o.orderid, o.subcribeid,
        s.subname, o.period, o.billamount, o.startdate, o.enddate, o.isactive, o.status
    from business_profiles b
    left join lateral (select * from profile_orders x where x.profileid = b.profileid order by x.orderid desc limit 1) o
        on true
    left join subscriptions s on s.subscriptionid = o.subcribeid
    where b.profileid = p_profileid
$$;

-- The id of the profile's link to the affiliate; no row where it has none.
create function usp_verifyaffiliateprofile(p_profileid int, p_affiliateid int)
returns table (profile_affiliate_id int) language sql as $$
    select profile_affiliate_id from profile_affiliates where profileid = p_profileid and affiliateid = p_affiliateid
$$;

create function usp_updateuserflag(p_userid int, p_active_flag boolean)
returns void language sql as $$
    update users set isactive = p_active_flag where userid = p_userid
$$;

create function usp_getprofileidbyuserid(p_userid int)
returns table (profileid int) language sql as $$
    select profileid from business_profiles where userid = p_userid order by profileid
$$;

create function usp_getgeneraltabinvitationsbyprofileid(p_profileid int)
returns setof generaltab_invitations language sql as $$
    select * from generaltab_invitations where profileid = p_profileid order by invitationid desc
$$;

-- Records the invitation; returns its id.
create function usp_addgeneraltabinvitation(p_profileid int, p_sendto varchar, p_subject varchar default null,
    p_message varchar default null, p_buzname varchar default null, p_memberid int default 0, p_userid int default 0,
    p_uniqueid varchar default null)
returns table (invitationid int) language sql as $$
    insert into generaltab_invitations (profileid, sendto, subject, message, buzname, memberid, userid, uniqueid, status)
    values (p_profileid, p_sendto, p_subject, p_message, p_buzname, p_memberid, p_userid, p_uniqueid, 'Pending')
    returning invitationid
$$;

-- Deletes the invitation; returns the number deleted (0 where none has the id).
create function usp_deletegeneraltabinvitationbyid(p_inviteid int)
returns table (deleted int) language sql as $$
    with d as (delete from generaltab_invitations where invitationid = p_inviteid returning 1)
    select count(*)::int from d
$$;

-- Links the general-tab member's profile to the profile; returns the link's id.
create function usp_addprofile_generaltab(p_userid int, p_profileid int, p_generaltabid int, p_gtabunique varchar default null)
returns table (profile_generaltab_id int) language sql as $$
    insert into profile_generaltabs (profileid, generaltabid, userid, gtabunique)
    values (p_profileid, p_generaltabid, p_userid, p_gtabunique)
    returning profile_generaltab_id
$$;

-- The profile's general-tab members with their businesses, newest first.
create function usp_getprofilegeneraltab(p_profileid int)
returns table (profile_generaltab_id int, profileid int, generaltabid int, userid int, gtabunique varchar,
    createddate timestamp, profilename varchar, websitename varchar, email varchar, city varchar, state varchar,
    logopath varchar) language sql as $$
    select g.profile_generaltab_id, g.profileid, g.generaltabid, g.userid, g.gtabunique, g.createddate, b.profilename,
        b.websitename, b.email, b.city, b.state, b.logopath
    from profile_generaltabs g left join business_profiles b on b.profileid = g.generaltabid
    where g.profileid = p_profileid
    order by g.createddate desc, g.profile_generaltab_id desc
$$;
