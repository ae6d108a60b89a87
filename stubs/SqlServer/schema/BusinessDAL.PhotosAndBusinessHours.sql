-- Procedures of src/BusinessDAL.PhotosAndBusinessHours.cs.

create function usp_getusercontactdetailsbyuseridandemail(p_userid int, p_emailaddress varchar)
returns setof user_contacts language sql as $$
    select * from user_contacts where userid = p_userid and lower(email) = lower(p_emailaddress) order by contactid
$$;

-- The campaigns of the email message @EmailID.
create function usp_getemailsheduledhistorycount(p_emailid int)
returns bigint language sql as $$
    select count(*) from email_schedule_histories where emailid = p_emailid
$$;

-- Sets the order's status flag, as the order's management page marks it.
create function usp_updatestatusflag(p_orderid int, p_flag int)
returns void language sql as $$
    update profile_orders set statusflag = p_flag where orderid = p_orderid
$$;

-- The user's orders with their plan's and profile's names, newest first.
create function usp_getorderiddetailsbyuserid(p_userid int)
returns table (orderid int, profileid int, userid int, subcribeid int, subname varchar, profilename varchar,
    price numeric, discamount numeric, totalamount numeric, billamount numeric, period int, startdate date,
    enddate date, status varchar, isactive boolean, statusflag int, createddate timestamp) language sql as $$
    select o.orderid, o.profileid, o.userid, o.subcribeid, s.subname, b.profilename, o.price, o.discamount,
        o.totalamount, o.billamount, o.period, o.startdate, o.enddate, o.status, o.isactive, o.statusflag, o.createddate
    from profile_orders o
    left join subscriptions s on s.subscriptionid = o.subcribeid
    left join business_profiles b on b.profileid = o.profileid
    where o.userid = p_userid
    order by o.orderid desc
$$;

-- The profile's primary photo, else its first by order number.
create function usp_gettop1profilephotosbyidfordashboard(p_profileid int)
returns setof profile_photos language sql as $$
    select * from profile_photos where profileid = p_profileid
    order by photo_prime_flag desc, image_orderno, profile_photo_id limit 1
$$;

-- Opts the address out of the user's email campaign @SchHisID: 1 when recorded, 0 where the user has no such
-- campaign or the address is opted out of it already.
create function usp_unsubscribeemailblastemails(p_userid int, p_schhisid int, p_useremail varchar)
returns table (unsubscribed int) language plpgsql as $$
begin
    if not exists (select 1 from email_schedule_histories h where h.schhisid = p_schhisid and h.userid = p_userid)
       or exists (select 1 from email_optouts o where o.userid = p_userid and o.schhisid = p_schhisid
                  and o.emailtype = 'Email' and lower(o.useremail) = lower(p_useremail)) then
        return query select 0;
        return;
    end if;
    insert into email_optouts (userid, useremail, schhisid, emailtype) values (p_userid, p_useremail, p_schhisid, 'Email');
    return query select 1;
end
$$;

-- The opt-outs of the email's campaigns (single) and of all its owner's emails (global).
create function usp_getoptoutcountforemailid(p_emailid int)
returns table (singlecount int, globalcount int) language sql as $$
    select (select count(*) from email_optouts o join email_schedule_histories h on h.schhisid = o.schhisid
            where o.emailtype = 'Email' and h.emailid = p_emailid)::int,
           (select count(*) from email_optouts o join email_messages m on m.userid = o.userid
            where m.emailid = p_emailid and o.schhisid is null)::int
$$;

-- Gives the user the default contact groups it lacks, numbered after its own groups.
create function usp_adduserdefaultgroups(p_userid int)
returns void language sql as $$
    insert into user_contact_groups (contactgroupid, contactgroupname, userid, systemgroup)
    select (select coalesce(max(g.contactgroupid), 0) from user_contact_groups g where g.userid = p_userid)
           + row_number() over (order by d.n), d.name, p_userid, true
    from (values (1, 'Customers'), (2, 'Friends'), (3, 'Family')) d(n, name)
    where not exists (select 1 from user_contact_groups g
                      where g.userid = p_userid and lower(g.contactgroupname) = lower(d.name))
$$;

-- Marks the user's account as a free one.
create function usp_updateuserfreeflag(p_userid int)
returns void language sql as $$
    update users set isfree = true where userid = p_userid
$$;

-- The addresses opted out of the user's emails, with the names and group of the user's contact of that address
-- (@CheckFlag: no caller tells its meaning; taken and unused).
create function usp_getuseroptoutcontactnames(p_userid int, p_checkflag int)
returns table (contactid int, firstname varchar, lastname varchar, email varchar, contactgroupname varchar,
    createddate timestamp) language sql as $$
    select distinct on (lower(o.useremail)) c.contactid, c.firstname, c.lastname, o.useremail, c.contactgroupname,
        o.createddate
    from email_optouts o
    left join user_contacts c on c.userid = o.userid and lower(c.email) = lower(o.useremail)
    where o.userid = p_userid
    order by lower(o.useremail), c.contactid
$$;

-- Takes the address off the user's opt-outs and, where the user has no contact @ContactID, adds it as a contact
-- of the group @CGroup (@ProfileID: taken, unused).
create function usp_insert_delete_usercontact(p_profileid int, p_userid int, p_contactid int, p_cemail varchar,
    p_cfirstname varchar default null, p_clastname varchar default null, p_cgroup varchar default null)
returns void language sql as $$
    delete from email_optouts where userid = p_userid and lower(useremail) = lower(p_cemail);
    insert into user_contacts (userid, firstname, lastname, email, contactgroupname)
    select p_userid, p_cfirstname, p_clastname, p_cemail, p_cgroup
    where not exists (select 1 from user_contacts c where c.contactid = p_contactid and c.userid = p_userid)
$$;

-- The name of the user's group numbered @GroupID.
create function usp_getcontactgroupname(p_groupid int, p_userid int)
returns table (contactgroupname varchar) language sql as $$
    select g.contactgroupname from user_contact_groups g
    where g.userid = p_userid and g.contactgroupid = p_groupid
    order by g.cid limit 1
$$;

create function usp_getprofiletemplateforuser(p_templatename varchar)
returns setof profile_templates language sql as $$
    select * from profile_templates where lower(templatename) = lower(p_templatename) and isactive order by templateid
$$;

create function usp_getbusinessdaysandtimes(p_profileid int)
returns setof business_days language sql as $$
    select * from business_days where profileid = p_profileid order by id
$$;

-- Saves a business day of the profile: a new one where @ID is 0, else the row @ID; returns its id.
create function usp_managebusinessdaysandtime(p_userid int, p_profileid int, p_day varchar, p_calendarid int,
    p_isactive boolean, p_ttype int, p_id int, p_starttime varchar default null, p_endtime varchar default null)
returns table (id int) language plpgsql as $$
begin
    if p_id > 0 then
        return query
        update business_days d
        set userid = p_userid, profileid = p_profileid, day = p_day, starttime = p_starttime, endtime = p_endtime,
            calendarid = p_calendarid, isactive = p_isactive, ttype = p_ttype, modifieddate = now()
        where d.id = p_id
        returning d.id;
    else
        return query
        insert into business_days (userid, profileid, day, starttime, endtime, calendarid, isactive, ttype)
        values (p_userid, p_profileid, p_day, p_starttime, p_endtime, p_calendarid, p_isactive, p_ttype)
        returning business_days.id;
    end if;
end
$$;

create function usp_getmaxcontactgroupid(p_userid int)
returns int language sql as $$
    select coalesce(max(contactgroupid), 0) from user_contact_groups where userid = p_userid
$$;

-- The user's groups, each with the number of its contacts.
create function usp_getusercontactgroupnamescount(p_userid int)
returns table (cid int, contactgroupid int, contactgroupname varchar, contactcount int) language sql as $$
    select g.cid, g.contactgroupid, g.contactgroupname,
        (select count(*) from user_contacts c
         where c.userid = g.userid and lower(c.contactgroupname) = lower(g.contactgroupname))::int
    from user_contact_groups g
    where g.userid = p_userid
    order by g.contactgroupname, g.cid
$$;

-- The photo updates below change the profile's photo @Profile_Photo_ID, with the acting user @ID as its modifier;
-- each returns 1 when changed, 0 where the profile has no such photo.
create function usp_updatephotodesc(p_profileid int, p_profile_photo_id int, p_id int, p_imagedesc varchar default null)
returns table (updated int) language sql as $$
    with u as (update profile_photos set imagedesc = p_imagedesc, modifieduser = p_id, modifieddate = now()
               where profile_photo_id = p_profile_photo_id and profileid = p_profileid returning 1)
    select count(*)::int from u
$$;

create function usp_updatephotoorder(p_profile_photo_id int, p_profileid int, p_image_orderno numeric, p_id int)
returns table (updated int) language sql as $$
    with u as (update profile_photos set image_orderno = p_image_orderno, modifieduser = p_id, modifieddate = now()
               where profile_photo_id = p_profile_photo_id and profileid = p_profileid returning 1)
    select count(*)::int from u
$$;

create function usp_updatephotoprimaryflag(p_profileid int, p_profile_photo_id int, p_photo_prime_flag boolean, p_id int)
returns table (updated int) language sql as $$
    with u as (update profile_photos set photo_prime_flag = p_photo_prime_flag, modifieduser = p_id, modifieddate = now()
               where profile_photo_id = p_profile_photo_id and profileid = p_profileid returning 1)
    select count(*)::int from u
$$;

-- The highest order number of the profile's photos (null where it has none).
create function getmaximageordernumber(p_profileid int)
returns table (image_orderno numeric) language sql as $$
    select max(p.image_orderno) from profile_photos p where p.profileid = p_profileid
$$;

create function usp_getphotodetailsbyphotoid(p_profile_photo_id int)
returns setof profile_photos language sql as $$
    select * from profile_photos where profile_photo_id = p_profile_photo_id
$$;

-- Sets the profile's kind of business: 1 when changed, 0 where there is no such profile (@ID, the acting user,
-- is not stored).
create function usp_updatebusinesstype(p_profileid int, p_id int, p_businesstype varchar default null)
returns table (updated int) language sql as $$
    with u as (update business_profiles set businesstype = p_businesstype where profileid = p_profileid returning 1)
    select count(*)::int from u
$$;

-- The kinds of business a profile can be.
create function usp_getbusinessdetails()
returns setof business_types language sql as $$
    select * from business_types where isactive order by businesstype
$$;

-- Moves the user's contact from the group named @ParentGroupID to the one named @MovingGroupID (@ID, the acting
-- user, is not stored).
create function usp_moveusercontactfromonegrouptoanother(p_userid int, p_parentgroupid varchar,
    p_movinggroupid varchar, p_contactid int, p_id int)
returns void language sql as $$
    update user_contacts set contactgroupname = p_movinggroupid
    where contactid = p_contactid and userid = p_userid and lower(contactgroupname) = lower(p_parentgroupid)
$$;

-- The user's contacts whose address holds @SearchEmail, of the group named @SearchGroup ('All' or empty: any),
-- only those in groups of a private module (a group with a user module id) where @IsPrivateModule is set, else
-- the others (@CheckFlag: no caller tells its meaning; taken and unused).
create function usp_getusersearchcontacts(p_userid int, p_checkflag int, p_isprivatemodule boolean,
    p_searchemail varchar default null, p_searchgroup varchar default null)
returns setof user_contacts language sql as $$
    select c.* from user_contacts c
    where c.userid = p_userid
      and position(lower(coalesce(p_searchemail, '')) in lower(coalesce(c.email, ''))) > 0
      and (coalesce(lower(p_searchgroup), '') in ('', 'all') or lower(c.contactgroupname) = lower(p_searchgroup))
      and p_isprivatemodule = exists (select 1 from user_contact_groups g where g.userid = c.userid
          and lower(g.contactgroupname) = lower(c.contactgroupname) and coalesce(g.usermoduleid, 0) > 0)
    order by c.firstname, c.lastname, c.contactid
$$;

-- Sets which details the profile's page shows (@Year_Established: its year of establishment, @Noofemp: its number
-- of employees; @ID, the acting user, is not stored).
create function usp_updateyearofestablimentflag(p_profile_id int, p_year_established boolean, p_noofemp boolean,
    p_eventcalendarflag boolean, p_appointmentcaledar boolean, p_couponpage boolean, p_webaddress1 boolean,
    p_webaddress2 boolean, p_facebook boolean, p_fanpage boolean, p_linkedin boolean, p_twitter boolean,
    p_media boolean, p_mynetwork boolean, p_updates boolean, p_mobilephone boolean, p_id int)
returns void language sql as $$
    update business_profiles
    set establishmentflag = p_year_established, noofemployees = p_noofemp, eventcalendarflag = p_eventcalendarflag,
        appointmentcaledar = p_appointmentcaledar, couponpage = p_couponpage, webaddress1 = p_webaddress1,
        webaddress2 = p_webaddress2, facebook = p_facebook, fanpage = p_fanpage, linkedin = p_linkedin,
        twitter = p_twitter, media = p_media, mynetwork = p_mynetwork, updates = p_updates, mobilephone = p_mobilephone
    where profileid = p_profile_id
$$;

-- The profile and user of the renewal order @RenewID.
create function usp_getprofileidby_renualid(p_renewid int)
returns table (profileid int, userid int, orderid int) language sql as $$
    select o.profileid, o.userid, o.orderid from profile_orders o where o.orderid = p_renewid
$$;

-- Adds a music file to the profile, with the acting user @ID as its creator; returns its id.
create function usp_insertbgmusicfiledetails(p_profile_id int, p_user_id int, p_bgmusic_num int,
    p_bgmusic_prime_flag boolean, p_status_flag boolean, p_id int, p_profile_bgmusic_path varchar default null,
    p_playfile varchar default null)
returns table (bgmusicfileid int) language sql as $$
    insert into bgmusic_files (profile_id, user_id, bgmusic_num, profile_bgmusic_path, bgmusic_prime_flag, status_flag,
        playfile, createduser)
    values (p_profile_id, p_user_id, p_bgmusic_num, p_profile_bgmusic_path, p_bgmusic_prime_flag, p_status_flag,
        p_playfile, p_id)
    returning bgmusicfileid
$$;

create function usp_getallbgmusicfiledetails(p_profile_id int)
returns setof bgmusic_files language sql as $$
    select * from bgmusic_files where profile_id = p_profile_id order by bgmusic_num, bgmusicfileid
$$;
