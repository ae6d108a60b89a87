-- Procedures of src/BusinessDAL.ResellersAndScheduledEmails.cs.

-- 1 where the user has a contact group of this name already, else 0.
create function usp_checklistinggroupname(p_userid int, p_groupname varchar)
returns int language sql as $$
    select exists (select 1 from user_contact_groups
                   where userid = p_userid and lower(contactgroupname) = lower(p_groupname))::int
$$;

create function usp_getgroupdetailsbygroupid(p_cid int)
returns setof user_contact_groups language sql as $$
    select * from user_contact_groups where cid = p_cid
$$;

-- The profile's pending affiliate invitations sent to @username (an address, or the email of the user so named).
create function usp_genewaffliateinvitation(p_profile_id int, p_username varchar default null)
returns setof affiliate_invitations language sql as $$
    select i.* from affiliate_invitations i
    where i.profileid = p_profile_id and coalesce(i.status, 'Pending') = 'Pending'
      and (lower(i.sendto) = lower(p_username)
           or lower(i.sendto) in (select lower(u.email) from users u where lower(u.username) = lower(p_username)))
    order by i.invitationid desc
$$;

create function usp_deletesenderinvitation(p_uniqueid varchar)
returns void language sql as $$
    delete from affiliate_invitations where uniqueid = p_uniqueid
$$;

create function usp_addresellercode(p_profileid int, p_userid int, p_resellercode varchar, p_createddate timestamp)
returns void language sql as $$
    insert into reseller_codes (profileid, userid, resellercode, createddate)
    values (p_profileid, p_userid, p_resellercode, p_createddate)
$$;

create function usp_getresellercode(p_profileid int)
returns setof reseller_codes language sql as $$
    select * from reseller_codes where profileid = p_profileid order by id
$$;

-- The number of replies to the message.
create function usp_getreplymsgcountbymsgid(p_msg_id int)
returns bigint language sql as $$
    select count(*) from messages where parent_msg_id = p_msg_id
$$;

-- Records a visit that came through a reseller code.
create function usp_addresellertrackcode(p_resellercode varchar, p_clickeddate timestamp,
    p_visitorip varchar default null, p_sessionid varchar default null)
returns void language sql as $$
    insert into reseller_tracks (visitorip, sessionid, resellercode, clickeddate)
    values (p_visitorip, p_sessionid, p_resellercode, p_clickeddate)
$$;

-- Deletes the user's group @CID (@ContactGroupID, its number among the user's groups, is not needed).
create function usp_deleteusergroup(p_cid int, p_userid int, p_contactgroupid varchar default null)
returns void language sql as $$
    delete from user_contact_groups where cid = p_cid and userid = p_userid
$$;

-- Records the add-ons bought with the order; returns the record's id.
create function usp_insertbuyaddonstrans(p_orderid int, p_userid int, p_createdate timestamp, p_profileid int,
    p_cityamount int, p_industryamount int, p_citycount int, p_industrycount int, p_cities varchar default null,
    p_states varchar default null, p_categories varchar default null, p_categorieids varchar default null,
    p_cityprice varchar default null, p_industryprice varchar default null, p_searchcity_state varchar default null,
    p_zipcodes varchar default null)
returns table (transid int) language sql as $$
    insert into addon_transactions (orderid, userid, profileid, cities, states, categories, categorieids, cityamount,
        cityprice, industryamount, industryprice, citycount, industrycount, searchcity_state, zipcodes, createdate)
    values (p_orderid, p_userid, p_profileid, p_cities, p_states, p_categories, p_categorieids, p_cityamount,
        p_cityprice, p_industryamount, p_industryprice, p_citycount, p_industrycount, p_searchcity_state, p_zipcodes,
        p_createdate)
    returning transid
$$;

create function usp_getbuytrans(p_orderno int)
returns setof addon_transactions language sql as $$
    select * from addon_transactions where orderid = p_orderno order by transid
$$;

create function usp_getzipcodesbystateandcity(p_cityname varchar, p_statename varchar)
returns table (zipcode varchar) language sql as $$
    select zipcode from zip_codes
    where lower(cityname) = lower(p_cityname) and lower(statename) = lower(p_statename)
    order by zipcode
$$;

-- The users whose add-ons are paid (their order active) and not yet set on their profile: each user's latest.
create function usp_getuserstoupdatesearch()
returns table (userid int, profileid int, orderid int, cities text, states text, searchcity_state text, zipcodes text)
language sql as $$
    select distinct on (t.userid) t.userid, t.profileid, t.orderid, t.cities, t.states, t.searchcity_state, t.zipcodes
    from addon_transactions t join profile_orders o on o.orderid = t.orderid and o.isactive
    where not t.searchupdated
    order by t.userid, t.transid desc
$$;

-- Sets the search states, cities and zip codes on the user's profiles; the user's paid add-ons count as set.
create function usp_updatecitystateandzipcodes(p_userid int, p_searchstates varchar default null,
    p_citystate varchar default null, p_zipcodes varchar default null)
returns void language sql as $$
    update business_profiles
    set searchstates = p_searchstates, searchcity_state = p_citystate, searchzipcodes = p_zipcodes
    where userid = p_userid;
    update addon_transactions t set searchupdated = true
    from profile_orders o
    where o.orderid = t.orderid and o.isactive and t.userid = p_userid and not t.searchupdated;
$$;

-- The add-ons bought with the order, with the order's amount and state.
create function usp_getbuyaddonstransbyorderid(p_orderid int)
returns table (transid int, orderid int, userid int, profileid int, cities text, states text, categories text,
    categorieids text, cityamount int, cityprice varchar, industryamount int, industryprice varchar, citycount int,
    industrycount int, searchcity_state text, zipcodes text, createdate timestamp, billamount numeric,
    isactive boolean, status varchar)
language sql as $$
    select t.transid, t.orderid, t.userid, t.profileid, t.cities, t.states, t.categories, t.categorieids, t.cityamount,
        t.cityprice, t.industryamount, t.industryprice, t.citycount, t.industrycount, t.searchcity_state, t.zipcodes,
        t.createdate, o.billamount, o.isactive, o.status
    from addon_transactions t left join profile_orders o on o.orderid = t.orderid
    where t.orderid = p_orderid
    order by t.transid
$$;

-- The profiles with events taken from a Google calendar, whose events are to be brought up to date.
create function usp_getprofileids_toupdatecalender()
returns table (profileid int) language sql as $$
    select distinct profileid from calendars
    where profileid is not null and coalesce(googlecalendarid, '') <> ''
    order by profileid
$$;

-- Saves an email message the user sends; returns its id.
create function usp_insertemailmessage(p_userid int, p_profileid int, p_sentdate timestamp,
    p_toemails varchar default null, p_subject varchar default null, p_message varchar default null,
    p_attachment varchar default null)
returns table (emailid int) language sql as $$
    insert into email_messages (userid, profileid, toemails, subject, message, sentdate, attachment)
    values (p_userid, p_profileid, p_toemails, p_subject, p_message, p_sentdate, p_attachment)
    returning emailid
$$;

create function usp_deleteuseremailmessage(p_emailid int)
returns void language sql as $$
    delete from email_messages where emailid = p_emailid
$$;

-- The email messages the user has sent, the latest first.
create function usp_getusersentemailmessagesbyuserid(p_userid int)
returns setof email_messages language sql as $$
    select * from email_messages where userid = p_userid order by sentdate desc, emailid desc
$$;

create function usp_getemailmessagebyemailid(p_emailid int)
returns setof email_messages language sql as $$
    select * from email_messages where emailid = p_emailid
$$;

create function usp_getuserdetails_byuseremail(p_useremail varchar)
returns setof users language sql as $$
    select * from users where lower(email) = lower(p_useremail) order by userid
$$;

-- Turns the profile's online business (business_profiles.onlinebusiness) on or off.
create function usp_updateonlinebusinessflag(p_profileid int, p_enabled boolean)
returns void language sql as $$
    update business_profiles set onlinebusiness = p_enabled where profileid = p_profileid
$$;

-- Adds a search engine (@Category 1) or directory (2) that sites can be submitted to.
create function usp_insertsubmitenginedetails(p_category int, p_pagerank int, p_status boolean,
    p_name varchar default null, p_url varchar default null, p_logopath varchar default null)
returns void language sql as $$
    insert into submit_engines (category, name, url, logopath, pagerank, status)
    values (p_category, p_name, p_url, p_logopath, p_pagerank, p_status)
$$;

-- Records the profile's submission to the engine (@ID 0), or updates the profile's submission @ID.
create function usp_insertsubmitstatus(p_profile_id int, p_engine_id int, p_id int, p_status varchar default null,
    p_address varchar default null, p_phone varchar default null, p_profilename varchar default null,
    p_profileurl varchar default null, p_servicekeywords varchar default null, p_unique_url varchar default null)
returns void language sql as $$
    update url_submissions
    set engine_id = p_engine_id, status = p_status, address = p_address, phone = p_phone, profilename = p_profilename,
        profileurl = p_profileurl, servicekeywords = p_servicekeywords, unique_url = p_unique_url, modifieddate = now()
    where id = p_id and profile_id = p_profile_id;
    insert into url_submissions (profile_id, engine_id, status, address, phone, profilename, profileurl,
        servicekeywords, unique_url)
    select p_profile_id, p_engine_id, p_status, p_address, p_phone, p_profilename, p_profileurl, p_servicekeywords,
        p_unique_url
    where coalesce(p_id, 0) <= 0;
$$;

create function usp_getsubmitengines()
returns setof submit_engines language sql as $$
    select * from submit_engines where category = 1 and status order by name, engine_id
$$;

create function usp_getsubmitdirectories()
returns setof submit_engines language sql as $$
    select * from submit_engines where category = 2 and status order by name, engine_id
$$;

-- For each engine and directory the profile was submitted to (its name under its kind), how many of the
-- profile's submissions there are registered, and what percent of them.
create function usp_geturlsubmissionreport(p_profileid int)
returns table (engineid int, enginename varchar, directoryname varchar, registeredcount int, registeredpercent numeric)
language sql as $$
    select e.engine_id, case when e.category = 1 then e.name end, case when e.category = 2 then e.name end,
        count(*) filter (where lower(s.status) = 'registered')::int,
        round(100.0 * count(*) filter (where lower(s.status) = 'registered') / count(*), 2)
    from url_submissions s join submit_engines e on e.engine_id = s.engine_id
    where s.profile_id = p_profileid
    group by e.engine_id, e.category, e.name
    order by e.category, e.name, e.engine_id
$$;

-- The submissions to the engine or directory: the site's address there and when it was submitted or last changed.
create function usp_geturldirectorydetailsbyengineid(p_engineid int)
returns table (id int, profile_id int, engineid int, directoryname varchar, registrationurl varchar,
    registrationdate timestamp, pagerank int, status varchar)
language sql as $$
    select s.id, s.profile_id, e.engine_id, e.name, s.unique_url, coalesce(s.modifieddate, s.createddate), e.pagerank,
        s.status
    from url_submissions s join submit_engines e on e.engine_id = s.engine_id
    where s.engine_id = p_engineid
    order by s.id
$$;

-- Records a campaign of the email @EmailID; returns its id (the SchHisID).
create function usp_insertemailhistory(p_profileid int, p_userid int, p_contactcount int, p_emailcount int,
    p_emailid int, p_sentflag int, p_createddate timestamp, p_modifieddate timestamp)
returns table (schhisid int) language sql as $$
    insert into email_schedule_histories (profileid, userid, contactcount, emailcount, emailid, sentflag, createddate,
        modifieddate)
    values (p_profileid, p_userid, p_contactcount, p_emailcount, p_emailid, p_sentflag, p_createddate, p_modifieddate)
    returning schhisid
$$;

-- Inserts a sending of the campaign @SchHisID (@ID 0) or updates the sending @ID; returns its id (the SchID).
create function usp_insertemailcampagin(p_profileid int, p_userid int, p_sendingdate timestamp, p_sendflag int,
    p_isattachment boolean, p_schhisid int, p_emailid int, p_schduledate timestamp, p_id int,
    p_subject varchar default null, p_emails varchar default null, p_message varchar default null,
    p_attachment varchar default null)
returns table (schid int) language plpgsql as $$
begin
    if coalesce(p_id, 0) <= 0 then
        return query
        insert into email_schedules (profileid, userid, subject, emails, message, sendingdate, sendflag, isattachment,
            attachment, schhisid, emailid, schduledate)
        values (p_profileid, p_userid, p_subject, p_emails, p_message, p_sendingdate, p_sendflag, p_isattachment,
            p_attachment, p_schhisid, p_emailid, p_schduledate)
        returning email_schedules.schid;
    else
        return query
        update email_schedules s
        set profileid = p_profileid, userid = p_userid, subject = p_subject, emails = p_emails, message = p_message,
            sendingdate = p_sendingdate, sendflag = p_sendflag, isattachment = p_isattachment, attachment = p_attachment,
            schhisid = p_schhisid, emailid = p_emailid, schduledate = p_schduledate
        where s.schid = p_id
        returning s.schid;
    end if;
end
$$;

-- The user's sendings still to be sent.
create function usp_getschemailcount(p_userid int)
returns bigint language sql as $$
    select count(*) from email_schedules where userid = p_userid and sendflag = 0 and not iscancelled
$$;

-- The email's sendings that are not cancelled.
create function usp_getcampaignemailcount(p_emailid int)
returns bigint language sql as $$
    select count(*) from email_schedules where emailid = p_emailid and not iscancelled
$$;
