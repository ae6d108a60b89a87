-- Procedures of src/BusinessDAL.Contacts.cs.

-- The profile's three best active reviews, newest first among equal ratings.
create function usp_gettop3businessreviews(p_profileid int)
returns setof profile_reviews language sql as $$
    select * from profile_reviews where profileid = p_profileid and isactive
    order by rating desc nulls last, createddate desc, reviewid desc
    limit 3
$$;

create function usp_getactivecouponscount(p_profileid int)
returns table (couponscount int) language sql as $$
    select count(*)::int from coupons
    where profileid = p_profileid and isactive and (expirydate is null or expirydate >= current_date)
$$;

-- The profile's agents: its general-tab invitations that were accepted.
create function usp_getacceptedgeneraltabinvitationcount(p_profileid int)
returns table (agentscount int) language sql as $$
    select count(*)::int from generaltab_invitations where profileid = p_profileid and status = 'Accepted'
$$;

-- The profile's accepted affiliate invitations with the accepting businesses, newest first.
create function usp_getacceptedaffiliatesinvitation(p_profileid int)
returns table (invitationid int, profileid int, receiveprofileid int, sendto varchar, uniqueid varchar,
    status varchar, createddate timestamp, profilename varchar, websitename varchar, email varchar, city varchar,
    state varchar, logopath varchar) language sql as $$
    select i.invitationid, i.profileid, i.receiveprofileid, i.sendto, i.uniqueid, i.status, i.createddate,
        b.profilename, b.websitename, b.email, b.city, b.state, b.logopath
    from affiliate_invitations i left join business_profiles b on b.profileid = i.receiveprofileid
    where i.profileid = p_profileid and i.status = 'Accepted'
    order by i.createddate desc, i.invitationid desc
$$;

create function usp_getacceptedaffiliatesinvitationcount(p_profileid int)
returns table (affiliatescount int) language sql as $$
    select count(*)::int from affiliate_invitations where profileid = p_profileid and status = 'Accepted'
$$;

-- The user who owns the profile.
create function usp_getuserdetailsbyprofileid(p_profileid int)
returns table (profileid int, userid int, username varchar, email varchar, firstname varchar, lastname varchar,
    roleid int, isactive boolean, address1 varchar, address2 varchar, city varchar, state varchar, country varchar,
    status varchar, zipcode varchar, phone varchar, createddate timestamp) language sql as $$
    select b.profileid, u.userid, u.username, u.email, u.firstname, u.lastname, u.roleid, u.isactive, u.address1,
        u.address2, u.city, u.state, u.country, u.status, u.zipcode, u.phone, u.createddate
    from business_profiles b join users u on u.userid = b.userid
    where b.profileid = p_profileid
$$;

create function usp_getprofiledescription(p_profile_id int)
returns setof profile_descriptions language sql as $$
    select * from profile_descriptions where profile_id = p_profile_id order by id
$$;

-- Saves the profile's description: the row @ID names, else the profile's row, else a new one; returns the row's id.
create function usp_updateprofiledescription(p_profile_id int, p_business_duration varchar default null,
    p_no_of_emp int default 0, p_local_memberships varchar default null, p_business_description varchar default null,
    p_product_description varchar default null, p_id int default 0)
returns table (id int) language plpgsql as $$
declare
    v_id int;
begin
    select d.id into v_id from profile_descriptions d
    where (p_id > 0 and d.id = p_id) or d.profile_id = p_profile_id
    order by (d.id = p_id) desc, d.id limit 1;
    if v_id is null then
        insert into profile_descriptions (profile_id, business_duration, no_of_emp, local_memberships,
            business_description, product_description)
        values (p_profile_id, p_business_duration, p_no_of_emp, p_local_memberships, p_business_description,
            p_product_description)
        returning profile_descriptions.id into v_id;
    else
        update profile_descriptions d
        set profile_id = p_profile_id, business_duration = p_business_duration, no_of_emp = p_no_of_emp,
            local_memberships = p_local_memberships, business_description = p_business_description,
            product_description = p_product_description, modifieddate = now()
        where d.id = v_id;
    end if;
    return query select v_id;
end
$$;

create function usp_gettipbytipid(p_tipid int)
returns setof tips language sql as $$
    select * from tips where tipid = p_tipid
$$;

-- Records a sign-in, or with a sign-out date closes the user's latest open session (a new row where none is open);
-- returns the session's id.
create function usp_usertrack(p_user_id int, p_ipaddress varchar default null, p_logindate varchar default null,
    p_logintime varchar default null, p_logoutdate varchar default null, p_logouttime varchar default null,
    p_status int default 0, p_browser varchar default null, p_browserversion varchar default null)
returns table (trackid int) language plpgsql as $$
declare
    v_id int;
begin
    if coalesce(p_logoutdate, '') <> '' then
        select l.trackid into v_id from user_logins l
        where l.user_id = p_user_id and coalesce(l.logoutdate, '') = ''
        order by l.trackid desc limit 1;
    end if;
    if v_id is null then
        insert into user_logins (user_id, ipaddress, logindate, logintime, logoutdate, logouttime, status, browser,
            browserversion)
        values (p_user_id, p_ipaddress, p_logindate, p_logintime, p_logoutdate, p_logouttime, p_status, p_browser,
            p_browserversion)
        returning user_logins.trackid into v_id;
    else
        update user_logins l set logoutdate = p_logoutdate, logouttime = p_logouttime, status = p_status
        where l.trackid = v_id;
    end if;
    return query select v_id;
end
$$;

-- The user's latest session.
create function usp_getlastloginbyuserid(p_user_id int)
returns setof user_logins language sql as $$
    select * from user_logins where user_id = p_user_id order by trackid desc limit 1
$$;

create function usp_getproiletipscount(p_profile_id int)
returns table (tipscount int) language sql as $$
    select count(*)::int from tips where profile_id = p_profile_id and isactive
$$;

-- Ends the affiliation of @receiveprofileid with @profileid: its invitations and its affiliate link;
-- returns the number of invitations deleted.
create function usp_deleteraffiliate(p_profileid int, p_receiveprofileid int)
returns table (deleted int) language plpgsql as $$
declare
    v_count int;
begin
    delete from affiliate_invitations i where i.profileid = p_profileid and i.receiveprofileid = p_receiveprofileid;
    get diagnostics v_count = row_count;
    delete from profile_affiliates a where a.profileid = p_profileid and a.affiliateid = p_receiveprofileid;
    return query select v_count;
end
$$;

-- The affiliate invitations the profile received (accepted), with the inviting businesses, newest first.
create function usp_getreceivedinvitationsbyprofileid(p_profileid int)
returns table (invitationid int, profileid int, receiveprofileid int, sendto varchar, uniqueid varchar,
    status varchar, createddate timestamp, profilename varchar, websitename varchar, email varchar, city varchar,
    state varchar, logopath varchar) language sql as $$
    select i.invitationid, i.profileid, i.receiveprofileid, i.sendto, i.uniqueid, i.status, i.createddate,
        b.profilename, b.websitename, b.email, b.city, b.state, b.logopath
    from affiliate_invitations i left join business_profiles b on b.profileid = i.profileid
    where i.receiveprofileid = p_profileid
    order by i.createddate desc, i.invitationid desc
$$;

-- Every field is required: a null (not sent) fails, as the method's comment says.
create function usp_add_usercontacts(p_userid int, p_firstname varchar, p_lastname varchar, p_email varchar,
    p_address varchar, p_city varchar, p_state varchar, p_zipcode varchar, p_phone varchar, p_mobile varchar,
    p_fax varchar, p_sourcetype varchar, p_importdate timestamp, p_contactgroupname varchar, p_companyname varchar,
    p_id int)
returns void language sql as $$
    insert into user_contacts (userid, firstname, lastname, email, address, city, state, zipcode, phone, mobile, fax,
        sourcetype, importdate, contactgroupname, companyname)
    values (p_userid, p_firstname, p_lastname, p_email, p_address, p_city, p_state, p_zipcode, p_phone, p_mobile, p_fax,
        p_sourcetype, p_importdate, p_contactgroupname, p_companyname)
$$;

create function usp_update_usercontact(p_contactid int, p_firstname varchar default null,
    p_lastname varchar default null, p_email varchar default null, p_address varchar default null,
    p_city varchar default null, p_state varchar default null, p_zipcode varchar default null,
    p_phone varchar default null, p_mobile varchar default null, p_fax varchar default null,
    p_contactgroupname varchar default null, p_companyname varchar default null, p_id int default 0)
returns void language sql as $$
    update user_contacts
    set firstname = p_firstname, lastname = p_lastname, email = p_email, address = p_address, city = p_city,
        state = p_state, zipcode = p_zipcode, phone = p_phone, mobile = p_mobile, fax = p_fax,
        contactgroupname = p_contactgroupname, companyname = p_companyname
    where contactid = p_contactid
$$;

create function usp_delete_usercontact(p_contactid int)
returns void language sql as $$
    delete from user_contacts where contactid = p_contactid
$$;

-- The user's contacts: all where @CheckSelectALL is 'All' or empty, else those of the group of that name
-- (@CheckFlag: no caller tells its meaning; taken and unused).
create function usp_getalluser_contacts(p_userid int, p_checkflag int default 0, p_checkselectall varchar default null)
returns setof user_contacts language sql as $$
    select c.* from user_contacts c
    where c.userid = p_userid
      and (coalesce(lower(p_checkselectall), '') in ('', 'all') or lower(c.contactgroupname) = lower(p_checkselectall))
    order by c.firstname, c.lastname, c.contactid
$$;

-- As usp_getalluser_contacts, only the contacts in groups of a private module (a group with a user module id)
-- where @IsPrivateModule is set, else the others.
create function usp_getalluser_contactsbytype(p_userid int, p_checkflag int default 0,
    p_checkselectall varchar default null, p_isprivatemodule boolean default false)
returns setof user_contacts language sql as $$
    select c.* from usp_getalluser_contacts(p_userid, p_checkflag, p_checkselectall) c
    where p_isprivatemodule = exists (select 1 from user_contact_groups g where g.userid = c.userid
        and lower(g.contactgroupname) = lower(c.contactgroupname) and coalesce(g.usermoduleid, 0) > 0)
$$;

create function usp_getusercontact(p_contactid int)
returns setof user_contacts language sql as $$
    select * from user_contacts where contactid = p_contactid
$$;

create function usp_getcontactdetailsbygroupname(p_groupname varchar, p_userid int)
returns setof user_contacts language sql as $$
    select * from user_contacts where userid = p_userid and lower(contactgroupname) = lower(p_groupname)
    order by firstname, lastname, contactid
$$;

create function usp_insertusercontactusage(p_userid int, p_usagedate timestamp, p_profileid int default 0,
    p_affiliateusage int default 0, p_associateusage int default 0, p_couponusage int default 0,
    p_messageusage int default 0, p_emailusage int default 0, p_newsletterusage int default 0,
    p_businessupdateusage int default 0, p_id int default 0)
returns void language sql as $$
    insert into user_contact_usage (userid, profileid, usagedate, affiliateusage, associateusage, couponusage,
        messageusage, emailusage, newsletterusage, businessupdateusage)
    values (p_userid, p_profileid, p_usagedate::date, p_affiliateusage, p_associateusage, p_couponusage,
        p_messageusage, p_emailusage, p_newsletterusage, p_businessupdateusage)
$$;

-- Sets the user's usage of the day (of the row @ID names where it is given).
create function usp_updateusercontactusage(p_userid int, p_usagedate timestamp, p_affiliateusage int default 0,
    p_associateusage int default 0, p_couponusage int default 0, p_messageusage int default 0,
    p_emailusage int default 0, p_newsletterusage int default 0, p_businessupdateusage int default 0,
    p_id int default 0)
returns void language sql as $$
    update user_contact_usage
    set affiliateusage = p_affiliateusage, associateusage = p_associateusage, couponusage = p_couponusage,
        messageusage = p_messageusage, emailusage = p_emailusage, newsletterusage = p_newsletterusage,
        businessupdateusage = p_businessupdateusage, modifieddate = now()
    where userid = p_userid and usagedate = p_usagedate::date and (p_id <= 0 or id = p_id)
$$;

create function usp_checkcontactusage(p_usagedate timestamp, p_userid int)
returns setof user_contact_usage language sql as $$
    select * from user_contact_usage where userid = p_userid and usagedate = p_usagedate::date order by id
$$;

-- The number of the user's contacts with this email in the group of this name (0: no duplicate).
create function usp_checkduplicatecontactingroup(p_email varchar, p_group varchar, p_userid int)
returns table (contactcount int) language sql as $$
    select count(*)::int from user_contacts
    where userid = p_userid and lower(email) = lower(p_email) and lower(contactgroupname) = lower(p_group)
$$;

-- Adds the user's group; @ContactGroupID 0 takes the user's next group number.
create function usp_addcontactgrouptousercontacts(p_contactgroupname varchar, p_userid int,
    p_contactgroupid int default 0, p_datecreated timestamp default null, p_datemodified timestamp default null,
    p_active_flag boolean default true, p_discription varchar default null, p_id int default 0,
    p_grouptype varchar default null, p_usermoduleid int default 0, p_systemgroup boolean default false,
    p_ismastergroup boolean default false)
returns void language sql as $$
    insert into user_contact_groups (contactgroupid, contactgroupname, userid, datecreated, datemodified, active_flag,
        discription, grouptype, usermoduleid, systemgroup, ismastergroup)
    select coalesce(nullif(p_contactgroupid, 0),
            (select coalesce(max(g.contactgroupid), 0) + 1 from user_contact_groups g where g.userid = p_userid)),
        p_contactgroupname, p_userid, coalesce(p_datecreated, now()), p_datemodified, p_active_flag, p_discription,
        p_grouptype, p_usermoduleid, p_systemgroup, p_ismastergroup
$$;

-- Changes the group @CID; a new name carries the group's contacts with it.
create function usp_updatecontactgroupname(p_contactgroupname varchar, p_cid int, p_datemodified timestamp default null,
    p_active_flag boolean default true, p_discription varchar default null, p_id int default 0)
returns void language sql as $$
    update user_contacts c set contactgroupname = p_contactgroupname
    from user_contact_groups g
    where g.cid = p_cid and c.userid = g.userid and lower(c.contactgroupname) = lower(g.contactgroupname)
      and c.contactgroupname is distinct from p_contactgroupname;
    update user_contact_groups
    set contactgroupname = p_contactgroupname, datemodified = coalesce(p_datemodified, now()),
        active_flag = p_active_flag, discription = p_discription
    where cid = p_cid
$$;

create function usp_getusercontactgroupnames(p_userid int)
returns setof user_contact_groups language sql as $$
    select * from user_contact_groups where userid = p_userid order by contactgroupname, cid
$$;
