-- Procedures of src/BusinessDAL.EmailCampaigns.cs.

-- The sendings of the email's campaigns, the earliest first.
create function usp_getscheduledemaildetailsbyemailid(p_emailid int)
returns setof email_schedules language sql as $$
    select * from email_schedules where emailid = p_emailid order by sendingdate, schid
$$;

-- The addresses the user's sendings other than @SchID (the one being edited) go to on the day of @Date.
create function usp_getemailscountfordayanduserid(p_userid int, p_date timestamp, p_schid int default 0)
returns int language sql as $$
    select count(*)::int
    from email_schedules s, regexp_split_to_table(coalesce(s.emails, ''), '[,;[:space:]]+') e
    where s.userid = p_userid and s.schid <> p_schid and s.sendingdate::date = p_date::date and not s.iscancelled
      and e <> ''
$$;

create function usp_cancelemailcampaign(p_schid int)
returns void language sql as $$
    update email_schedules set iscancelled = true where schid = p_schid and not iscancelled
$$;

-- Counts one more email in the user's usage of the day.
create function usp_updateemaildaylimitcount(p_userid int, p_usagedate timestamp)
returns void language plpgsql as $$
begin
    update user_contact_usage u set emailusage = u.emailusage + 1, modifieddate = now()
    where u.userid = p_userid and u.usagedate = p_usagedate::date;
    if not found then
        insert into user_contact_usage (userid, usagedate, emailusage) values (p_userid, p_usagedate::date, 1);
    end if;
end
$$;

-- The last sending date of the profile's sendings that are not cancelled (null where none).
create function usp_getemailmaxschedulingdate(p_profileid int)
returns timestamp language sql as $$
    select max(sendingdate) from email_schedules where profileid = p_profileid and not iscancelled
$$;

create function usp_getemailsenthistory(p_emailid int, p_profileid int)
returns setof email_schedule_histories language sql as $$
    select * from email_schedule_histories where emailid = p_emailid and profileid = p_profileid order by schhisid desc
$$;

create function usp_getemailsenthistorycount(p_emailid int, p_profileid int)
returns int language sql as $$
    select count(*)::int from email_schedule_histories where emailid = p_emailid and profileid = p_profileid
$$;

-- The discount of the code while it is active and not expired; no row for an unknown code.
create function usp_checkresellerdiscountamount(p_reseller_code varchar default null)
returns table (discamount numeric) language sql as $$
    select discamount from discounts
    where disccode = p_reseller_code and isactive and (expirydate is null or expirydate >= current_date)
    order by discountid limit 1
$$;

-- The number of the user's contacts with this address.
create function usp_checkemailidforuserid(p_email varchar default null, p_userid int default 0)
returns int language sql as $$
    select count(*)::int from user_contacts where userid = p_userid and lower(email) = lower(p_email)
$$;

-- The number of the user's opt-outs of this address.
create function usp_checkoptflagforemail(p_email varchar default null, p_userid int default 0)
returns int language sql as $$
    select count(*)::int from email_optouts where userid = p_userid and lower(useremail) = lower(p_email)
$$;

-- Opts the address out of all the user's emails (once).
create function usp_unsubscribleemail(p_email varchar default null, p_userid int default 0)
returns void language sql as $$
    insert into email_optouts (userid, useremail)
    select p_userid, p_email
    where p_email is not null and not exists (select 1 from email_optouts o where o.userid = p_userid
        and lower(o.useremail) = lower(p_email) and o.schhisid is null)
$$;

-- Removes the address's opt-outs of the user's emails.
create function usp_subscribleemail(p_email varchar default null, p_userid int default 0)
returns void language sql as $$
    delete from email_optouts where userid = p_userid and lower(useremail) = lower(p_email)
$$;

-- Adds the user's system group 'Ungrouped Contacts', numbered after the user's other groups.
create function usp_adduserungroupedcontactsgroup(p_userid int)
returns void language sql as $$
    insert into user_contact_groups (contactgroupid, contactgroupname, userid, discription, systemgroup)
    select coalesce(max(contactgroupid), 0) + 1, 'Ungrouped Contacts', p_userid, 'Contacts of no group', true
    from user_contact_groups where userid = p_userid
$$;

create function usp_checkforuserungroup(p_userid int)
returns int language sql as $$
    select count(*)::int from user_contact_groups where userid = p_userid and contactgroupname = 'Ungrouped Contacts'
$$;

-- The profile's affiliate invitations not accepted yet, newest first.
create function usp_getpendingaffiliateinvitaions(p_profile_id int)
returns setof affiliate_invitations language sql as $$
    select * from affiliate_invitations where profileid = p_profile_id and status = 'Pending' order by invitationid desc
$$;

create function usp_deleteaffiliatebyprofile_affiliate_id(p_profile_affiliate_id int)
returns void language sql as $$
    delete from profile_affiliates where profile_affiliate_id = p_profile_affiliate_id
$$;

-- The profile's affiliates it has not seen yet (see usp_updateaffiliatestatus).
create function usp_getnewaffiliatescount(p_profileid int)
returns int language sql as $$
    select count(*)::int from profile_affiliates where profileid = p_profileid and isnew
$$;

-- Marks the profile's affiliates seen.
create function usp_updateaffiliatestatus(p_profileid int)
returns void language sql as $$
    update profile_affiliates set isnew = false where profileid = p_profileid and isnew
$$;

create function usp_updatesecondurl(p_profileid int, p_profilesecondurl varchar default null, p_id int default 0)
returns void language sql as $$
    update business_profiles set profilesecondurl = p_profilesecondurl where profileid = p_profileid
$$;

create function usp_getgeneraltabinvitationdetails(p_invitationid int)
returns setof generaltab_invitations language sql as $$
    select * from generaltab_invitations where invitationid = p_invitationid
$$;

-- Sets the user's subscription type; returns it, no row for an unknown user.
create function usp_updatesubscriptiontypeinuserstable(p_subscription_type int, p_userid int)
returns table (subscription_type int) language sql as $$
    update users set subscription_type = p_subscription_type where userid = p_userid
    returning subscription_type
$$;

-- Sets the order's end date (text in the server's date format) and period; returns its id, no row for an unknown order.
create function usp_updatesubscriptiondetails(p_orderid int, p_enddate varchar default null, p_subscriptionperiod int default 0)
returns table (orderid int) language sql as $$
    update profile_orders set enddate = coalesce(nullif(p_enddate, '')::date, enddate), period = p_subscriptionperiod
    where orderid = p_orderid
    returning orderid
$$;

-- Records a receiver's open of the sending @SchID of the campaign @SchHisID.
create function usp_insertemailreceivertrack(p_schid int, p_schhisid int, p_profileid int, p_ipaddress varchar default null,
    p_email_id varchar default null, p_address varchar default null, p_browsertype varchar default null,
    p_latitude varchar default null, p_longitude varchar default null, p_view_count int default 1)
returns void language sql as $$
    insert into email_opens (schhisid, emailtype, schid, profileid, ipaddress, email_id, address, browser, latitude,
        longitude, view_count)
    values (p_schhisid, 'Email', p_schid, p_profileid, p_ipaddress, p_email_id, p_address, p_browsertype, p_latitude,
        p_longitude, p_view_count)
$$;

create function usp_updateprofileviewcount(p_schid int, p_view_count int)
returns void language sql as $$
    update email_opens set view_count = p_view_count where emailtype = 'Email' and schid = p_schid
$$;

-- The opens of the sending, the first first.
create function usp_getemailreceiverdetails(p_schid int)
returns table (id int, schid int, schhisid int, profileid int, email_id varchar, ipaddress varchar, address varchar,
    browsertype varchar, latitude varchar, longitude varchar, view_count int, optout boolean, createddate timestamp)
language sql as $$
    select id, schid, schhisid, profileid, email_id, ipaddress, address, browser, latitude, longitude, view_count, optout,
        createddate
    from email_opens where emailtype = 'Email' and schid = p_schid order by id
$$;

-- The newest sending that was sent and not cancelled; no row where none.
create function usp_gettopschemailidfortrack()
returns table (schid int) language sql as $$
    select schid from email_schedules where sendflag = 1 and not iscancelled order by schid desc limit 1
$$;

create function usp_getemailschduledetailsbyschduleid(p_schid int)
returns setof email_schedules language sql as $$
    select * from email_schedules where schid = p_schid
$$;

create function usp_gettrackedemailcount(p_schhisid int)
returns int language sql as $$
    select count(*)::int from email_opens where emailtype = 'Email' and schhisid = p_schhisid
$$;

-- Marks the opens of the sending opted out.
create function usp_updateemailtrackoptout(p_schid int)
returns void language sql as $$
    update email_opens set optout = true where emailtype = 'Email' and schid = p_schid and not optout
$$;

-- The opted-out opens of the campaign (@SchHisID comes as text).
create function usp_getemailtrackoptoutfalg(p_schhisid int default null)
returns int language sql as $$
    select count(*)::int from email_opens where emailtype = 'Email' and schhisid = p_schhisid and optout
$$;

-- The affiliate link with the affiliate's business.
create function usp_getaffiliatebyprofile_affiliate_id(p_profile_affiliate_id int)
returns table (profile_affiliate_id int, profileid int, affiliateid int, userid int, uniqueid varchar, isnew boolean,
    createddate timestamp, profilename varchar, websitename varchar, email varchar, city varchar, state varchar,
    logopath varchar) language sql as $$
    select a.profile_affiliate_id, a.profileid, a.affiliateid, a.userid, a.uniqueid, a.isnew, a.createddate, b.profilename,
        b.websitename, b.email, b.city, b.state, b.logopath
    from profile_affiliates a left join business_profiles b on b.profileid = a.affiliateid
    where a.profile_affiliate_id = p_profile_affiliate_id
$$;

-- The profile's affiliate invitations that the receiving profile accepted.
create function usp_getaffinvbyprofileandreceiveprofileids(p_profile_id int, p_receiveprofileid int)
returns setof affiliate_invitations language sql as $$
    select * from affiliate_invitations where profileid = p_profile_id and receiveprofileid = p_receiveprofileid
    order by invitationid
$$;

-- Deletes the invitation; returns the number deleted.
create function usp_deleteaffinvitationbyinvitationid(p_invitationid int)
returns table (deleted int) language sql as $$
    with d as (delete from affiliate_invitations where invitationid = p_invitationid returning 1)
    select count(*)::int from d
$$;

-- Sets the profile's address, description and position (a value not sent is kept); returns the number of profiles changed.
create function usp_updatesiteintiationvalue(p_profileid int, p_streetaddress varchar default null,
    p_businessdesc varchar default null, p_city varchar default null, p_state varchar default null,
    p_country varchar default null, p_zipcode varchar default null, p_latitude1 double precision default null,
    p_longitude1 double precision default null, p_id int default 0)
returns int language sql as $$
    with u as (
        update business_profiles b
        set address1 = coalesce(p_streetaddress, b.address1), description = coalesce(p_businessdesc, b.description),
            city = coalesce(p_city, b.city), state = coalesce(p_state, b.state), country = coalesce(p_country, b.country),
            zipcode = coalesce(p_zipcode, b.zipcode), latitude1 = coalesce(p_latitude1, b.latitude1),
            longitude1 = coalesce(p_longitude1, b.longitude1)
        where b.profileid = p_profileid
        returning 1)
    select count(*)::int from u
$$;

-- The profile's general-tab invitations to this user (by address) not accepted yet, newest first.
create function usp_genewgtabinvitation(p_profile_id int, p_username varchar default null)
returns setof generaltab_invitations language sql as $$
    select * from generaltab_invitations
    where profileid = p_profile_id and lower(sendto) = lower(p_username) and status = 'Pending'
    order by invitationid desc
$$;
