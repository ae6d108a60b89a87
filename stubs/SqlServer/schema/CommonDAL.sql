-- Procedures of src/CommonDAL.cs.

-- Archives (or restores) a newsletter of the user: @Module 'Bulletin' is a bulletin, 'CustomModule' a custom add-on item.
create function usp_archivenewsletterbynewsdetailedid(p_id int, p_archiveflag boolean, p_module varchar, p_userid int)
returns void language plpgsql as $$
begin
    if lower(p_module) in ('bulletin', 'bulletins') then
        update bulletins set isarchive = p_archiveflag, modified_user = p_userid, modifieddate = now()
        where bulletin_id = p_id and user_id = p_userid;
    elsif lower(p_module) = 'custommodule' then
        update custom_items set isarchive = p_archiveflag, modified_user = p_userid, modifieddate = now()
        where customid = p_id and user_id = p_userid;
    end if;
end
$$;

-- The bulletin's campaigns (not cancelled) whose sent flag is @flag (0 waiting, 1 sent).
create function usp_getscheduledcount(p_newsletterdetail_id int, p_flag int)
returns table (scheduledcount int) language sql as $$
    select count(*)::int from bulletin_schedules
    where bulletinid = p_newsletterdetail_id and sentflag = p_flag and not iscancelled
$$;

-- The number of addresses in a comma-separated list.
create function common_email_address_count(p_emails text)
returns int language sql immutable as $$
    select coalesce(cardinality(array_remove(string_to_array(replace(p_emails, ' ', ''), ','), '')), 0)
$$;

-- @TotalEmails less the addresses of the user's campaigns (of this profile) still to be sent, into @totalcount.
create function usp_remainingscheduledemailscount(p_user_id int, p_profile_id int, p_totalemails int,
    p_totalcount bigint default null)
returns void language plpgsql as $$
declare
    v_pending bigint;
begin
    select coalesce(sum(common_email_address_count(e)), 0) into v_pending from (
        select receiveremailid from bulletin_schedules
        where senderuserid = p_user_id and senderprofileid = p_profile_id and sentflag = 0 and not iscancelled
        union all
        select receiveremailid from business_update_schedules
        where senderuserid = p_user_id and senderprofileid = p_profile_id and sentflag = 0 and not iscancelled
        union all
        select receiveremailid from calendar_schedules
        where senderuserid = p_user_id and senderprofileid = p_profile_id and sentflag = 0 and not iscancelled
        union all
        select receiveremailid from custom_item_schedules
        where senderuserid = p_user_id and senderprofileid = p_profile_id and sentflag = 0 and not iscancelled
        union all
        select emails from email_schedules
        where userid = p_user_id and profileid = p_profile_id and sendflag = 0 and not iscancelled) as pending(e);
    perform set_config('out.totalcount', (p_totalemails - v_pending)::text, true);
end
$$;

-- The groups of the user's contacts that have this email address.
create function usp_getcontactgroupforemailid(p_emailid varchar, p_userid int)
returns table (contactgroupname varchar) language sql as $$
    select distinct c.contactgroupname from user_contacts c
    where c.userid = p_userid and lower(c.email) = lower(p_emailid) and c.contactgroupname is not null
    order by 1
$$;

-- Saves a message sent back through a campaign mail's contact form: a new one where @ContactID is 0.
create function usp_add_contactsemaildetails(p_userid int, p_schid int, p_contactid int, p_firstname varchar default null,
    p_lastname varchar default null, p_email varchar default null, p_address varchar default null,
    p_phone varchar default null, p_description varchar default null, p_emailtype varchar default null)
returns void language plpgsql as $$
begin
    if p_contactid > 0 then
        update email_contacts
        set firstname = p_firstname, lastname = p_lastname, email = p_email, address = p_address, phone = p_phone,
            description = p_description, schid = p_schid, emailtype = p_emailtype, modifieddate = now()
        where contactid = p_contactid and userid = p_userid;
    else
        insert into email_contacts (userid, schid, emailtype, firstname, lastname, email, address, phone, description)
        values (p_userid, p_schid, p_emailtype, p_firstname, p_lastname, p_email, p_address, p_phone, p_description);
    end if;
end
$$;

-- The user's message @ContactID, which is then read; all the user's messages where @ContactID is 0.
create function usp_select_emailcontacts(p_userid int, p_contactid int default 0)
returns setof email_contacts language plpgsql as $$
begin
    if p_contactid > 0 then
        return query
        update email_contacts c set isread = true
        where c.contactid = p_contactid and c.userid = p_userid
        returning c.*;
    else
        return query select * from email_contacts c where c.userid = p_userid order by c.contactid desc;
    end if;
end
$$;

create function usp_deleteemailcontact(p_contactid int)
returns void language sql as $$
    delete from email_contacts where contactid = p_contactid
$$;

-- The user's messages, newest first: only those not read yet where @flag is set.
create function usp_getemailcontacts(p_flag boolean, p_userid int)
returns setof email_contacts language sql as $$
    select * from email_contacts where userid = p_userid and (not p_flag or not isread) order by contactid desc
$$;

-- Records an open of a campaign's mail: one row a reader's address (@IPAddress), updated on a later open.
create function usp_updateusertracking(p_schhisid int, p_emailtype varchar default null,
    p_countrycode varchar default null, p_countryname varchar default null, p_cityname varchar default null,
    p_regioncode varchar default null, p_regionname varchar default null, p_zipcode varchar default null,
    p_latitude varchar default null, p_longitude varchar default null, p_ipaddress varchar default null,
    p_browser varchar default null)
returns void language plpgsql as $$
begin
    update email_opens
    set countrycode = p_countrycode, countryname = p_countryname, cityname = p_cityname, regioncode = p_regioncode,
        regionname = p_regionname, zipcode = p_zipcode, latitude = p_latitude, longitude = p_longitude,
        browser = p_browser
    where schhisid = p_schhisid and emailtype is not distinct from p_emailtype
      and ipaddress is not distinct from p_ipaddress;
    if not found then
        insert into email_opens (schhisid, emailtype, countrycode, countryname, cityname, regioncode, regionname,
            zipcode, latitude, longitude, ipaddress, browser)
        values (p_schhisid, p_emailtype, p_countrycode, p_countryname, p_cityname, p_regioncode, p_regionname,
            p_zipcode, p_latitude, p_longitude, p_ipaddress, p_browser);
    end if;
end
$$;

-- The bulletin categories of the vertical of the profile's user: only those for content add-ons where @ContentModule is set.
create function usp_getbulletincategoriesbyvertical(p_profileid int, p_contentmodule boolean default false)
returns setof bulletin_categories language sql as $$
    select c.* from bulletin_categories c
    join users u on lower(u.vertical) = lower(c.vertical_name)
    join business_profiles b on b.userid = u.userid
    where b.profileid = p_profileid and (not p_contentmodule or c.iscontentmodule)
    order by c.orderno, c.categoryname
$$;

create function usp_getdoamindetails(p_verticaldomain varchar)
returns setof vertical_domains language sql as $$
    select * from vertical_domains where lower(domainname) = lower(p_verticaldomain) and isactive
$$;

create function usp_getdomainconfigsbytype(p_verticaldomain varchar, p_type varchar)
returns setof domain_configs language sql as $$
    select * from domain_configs where lower(domainname) = lower(p_verticaldomain) and lower(type) = lower(p_type)
    order by configid
$$;

-- The header of the user's custom forms: the name of the user's business profile.
create function usp_getcustomformheader(p_userid int)
returns table (customheader varchar) language sql as $$
    select profilename from business_profiles where userid = p_userid order by profileid limit 1
$$;

-- The vertical's site, its US one first.
create function usp_getverticaldomain(p_vertical varchar)
returns table (domainname varchar) language sql as $$
    select d.domainname from vertical_domains d where lower(d.vertical_name) = lower(p_vertical) and d.isactive
    order by (d.country = 'US') desc, d.domainid limit 1
$$;

-- The site of the user's vertical in the user's country.
create function usp_getdomainnamebycountry(p_userid int)
returns table (domainname varchar) language sql as $$
    select d.domainname from users u
    join vertical_domains d on lower(d.vertical_name) = lower(u.vertical) and lower(d.country) = lower(u.country)
    where u.userid = p_userid and d.isactive
    order by d.domainid limit 1
$$;

create function usp_getdomainnamebycountryvertical(p_vertical varchar, p_country varchar)
returns table (domainname varchar) language sql as $$
    select d.domainname from vertical_domains d
    where lower(d.vertical_name) = lower(p_vertical) and lower(d.country) = lower(p_country) and d.isactive
    order by d.domainid limit 1
$$;

-- The vertical of the profile's user.
create function usp_getverticalnamebypid(p_pid int)
returns table (vertical_name varchar) language sql as $$
    select u.vertical from business_profiles b join users u on u.userid = b.userid where b.profileid = p_pid
$$;

-- Sets the short link of the item @ID of the kind @Type ('Bulletin', 'Calendar' or 'Survey').
create function usp_updateshortenurl(p_id int, p_shortenurl varchar, p_type varchar)
returns void language plpgsql as $$
begin
    case lower(p_type)
        when 'bulletin' then update bulletins set shortenurl = p_shortenurl where bulletin_id = p_id;
        when 'calendar' then update calendars set shortenurl = p_shortenurl where calendarid = p_id;
        when 'survey' then update surveys set shortenurl = p_shortenurl where surveyid = p_id;
        else null;
    end case;
end
$$;

-- The date, a time of the profile's time zone (unchanged where it has none), as Pacific time; no row for an unknown profile.
create function usp_getscheduledateinpst(p_profileid int, p_datescheduled timestamp)
returns table (scheduledate timestamp) language sql as $$
    select case when z.tzname is null then p_datescheduled
                else (p_datescheduled at time zone z.tzname) at time zone 'America/Los_Angeles' end
    from business_profiles b left join time_zones z on z.timezoneid = b.timezoneid
    where b.profileid = p_profileid
$$;

create function usp_insertuseractivitylog(p_userid int, p_profileid int, p_createddate timestamp, p_createdby int,
    p_description varchar default null, p_navigationlink varchar default null)
returns void language sql as $$
    insert into activity_logs (description, navigationlink, userid, profileid, createddate, createdby)
    values (p_description, p_navigationlink, p_userid, p_profileid, p_createddate, p_createdby)
$$;

-- The shares waiting (send status 0) whose send date has come, the earliest first.
create function usp_getcontentshareitems()
returns setof auto_share_details language sql as $$
    select * from auto_share_details where sendstatus = 0 and senddate <= now() order by senddate, id
$$;

-- Saves the share of the content on the medium: one row a content and medium.
create function usp_insertupdateautosharedetails(p_contentid int, p_sendstatus int, p_senddate timestamp, p_userid int,
    p_contenttype varchar default null, p_mediatype varchar default null)
returns void language plpgsql as $$
begin
    update auto_share_details
    set sendstatus = p_sendstatus, senddate = p_senddate, userid = p_userid, modifieddate = now()
    where contenttype is not distinct from p_contenttype and contentid = p_contentid
      and mediatype is not distinct from p_mediatype;
    if not found then
        insert into auto_share_details (userid, contenttype, contentid, mediatype, sendstatus, senddate)
        values (p_userid, p_contenttype, p_contentid, p_mediatype, p_sendstatus, p_senddate);
    end if;
end
$$;

-- Sets the send status of the content's shares that have @ExistingFlag (on every medium where @MediaType is not sent).
create function usp_updatesentflagstatus(p_contentid int, p_sentflagstatus int, p_existingflag int,
    p_contenttype varchar default null, p_mediatype varchar default null)
returns void language sql as $$
    update auto_share_details set sendstatus = p_sentflagstatus, modifieddate = now()
    where contentid = p_contentid and contenttype is not distinct from p_contenttype and sendstatus = p_existingflag
      and (p_mediatype is null or mediatype = p_mediatype)
$$;

-- The shares of the content (its type and id name it; the title is not needed to find them).
create function usp_getautosharerecordexists(p_contentid int, p_contenttype varchar default null,
    p_contenttitle varchar default null)
returns setof auto_share_details language sql as $$
    select * from auto_share_details where contentid = p_contentid and contenttype is not distinct from p_contenttype
    order by id
$$;

create function usp_getplayervideobyid(p_videoid int)
returns table (videopath varchar) language sql as $$
    select h.videopath from help_videos h where h.help_id = p_videoid and h.isactive
$$;

create function usp_updatedisplayordertype(p_profileid int, p_usermoduleid int, p_displayordertype int,
    p_buttontype varchar default null)
returns void language sql as $$
    update user_custom_modules set displayordertype = p_displayordertype, modifydate = now()
    where usermoduleid = p_usermoduleid and profileid = p_profileid and buttontype is not distinct from p_buttontype
$$;

-- The names of the help videos holding the text (the lite version's only, for it).
create function usp_gethelpmatchedrecords(p_isliteversion boolean, p_searchhelpname varchar default '')
returns table (help_name varchar) language sql as $$
    select distinct h.help_name from help_videos h
    where h.isactive and position(lower(coalesce(p_searchhelpname, '')) in lower(h.help_name)) > 0
      and (not p_isliteversion or h.isliteversion)
    order by 1
$$;

create function usp_gethelpnamebyid(p_help_id int)
returns table (help_name varchar) language sql as $$
    select h.help_name from help_videos h where h.help_id = p_help_id
$$;

-- The profile's app buttons: all of them where @IsAll, else those of the types in the comma-separated @SearchTypes.
create function usp_getappdefaultdataforweb(p_profileid int, p_isall boolean, p_searchtypes varchar default null)
returns setof user_custom_modules language sql as $$
    select * from user_custom_modules
    where profileid = p_profileid and isactive
      and (p_isall or lower(buttontype) = any (string_to_array(lower(replace(coalesce(p_searchtypes, ''), ' ', '')), ',')))
    order by orderno, usermoduleid
$$;

create function usp_addprofileaccesstypes(p_userid int, p_profileid int, p_createduser int, p_message varchar default null,
    p_messagetype varchar default null)
returns void language sql as $$
    insert into profile_access_types (message, messagetype, userid, profileid, createduser)
    values (p_message, p_messagetype, p_userid, p_profileid, p_createduser)
$$;

-- The profile's messages of the kind, the newest first.
create function usp_getprofileaccesstypes(p_profileid int, p_messagetype varchar default null)
returns setof profile_access_types language sql as $$
    select * from profile_access_types where profileid = p_profileid and messagetype is not distinct from p_messagetype
    order by id desc
$$;

-- Whether the profile's library has the image: it is marked used again (modifieddate), so the rows changed tell.
create function usp_checkuserprofileimage(p_profileid int, p_imagepath varchar default null)
returns void language sql as $$
    update user_profile_images set modifieddate = now()
    where profileid = p_profileid and imagepath = p_imagepath and not isdeleted
$$;

create function usp_insertuserprofileimages(p_profileid int, p_userid int, p_createduser int,
    p_imagepath varchar default null, p_imagename varchar default null, p_imagedimension varchar default null)
returns void language sql as $$
    insert into user_profile_images (profileid, userid, createduser, imagepath, imagename, imagedimension)
    values (p_profileid, p_userid, p_createduser, p_imagepath, p_imagename, p_imagedimension)
$$;

-- The profile's images (not removed) whose name holds @SearchImage (all where it is empty), the newest first.
create function usp_getuserprofileimages(p_profileid int, p_searchimage varchar default '')
returns setof user_profile_images language sql as $$
    select * from user_profile_images
    where profileid = p_profileid and not isdeleted
      and position(lower(coalesce(p_searchimage, '')) in lower(coalesce(imagename, ''))) > 0
    order by imageid desc
$$;

create function usp_deleteuserprofileimage(p_imageid int, p_modifieduser int)
returns void language sql as $$
    update user_profile_images set isdeleted = true, modifieduser = p_modifieduser, modifieddate = now()
    where imageid = p_imageid and not isdeleted
$$;

-- The app button's images (not removed) whose name holds @SearchImage (all where it is empty), the newest first.
create function usp_getcallmoduleprofileimages(p_usermoduleid int, p_searchimage varchar default '')
returns setof call_module_images language sql as $$
    select * from call_module_images
    where usermoduleid = p_usermoduleid and not isdeleted
      and position(lower(coalesce(p_searchimage, '')) in lower(coalesce(imagename, ''))) > 0
    order by imageid desc
$$;

-- As usp_checkuserprofileimage, for an app button's library.
create function usp_checkcallmoduleprofileimage(p_usermoduleid int, p_imagepath varchar default null)
returns void language sql as $$
    update call_module_images set modifieddate = now()
    where usermoduleid = p_usermoduleid and imagepath = p_imagepath and not isdeleted
$$;

create function usp_insertcallmoduleprofileimages(p_usermoduleid int, p_profileid int, p_userid int, p_createduser int,
    p_imagepath varchar default null, p_imagename varchar default null, p_imagedimension varchar default null)
returns void language sql as $$
    insert into call_module_images (usermoduleid, profileid, userid, createduser, imagepath, imagename, imagedimension)
    values (p_usermoduleid, p_profileid, p_userid, p_createduser, p_imagepath, p_imagename, p_imagedimension)
$$;

create function usp_deletecallmoduleprofileimage(p_imageid int, p_modifieduser int)
returns void language sql as $$
    update call_module_images set isdeleted = true, modifieduser = p_modifieduser, modifieddate = now()
    where imageid = p_imageid and not isdeleted
$$;

-- Rows @START to @END of the site's help videos whose name holds @SearchVideo (of the lite version or not, where
-- @IsLiteVersion is given), with their views and the number that match.
create function usp_getallvideos(p_start int, p_end int, p_searchvideo varchar default '', p_domainname varchar default null,
    p_isliteversion varchar default null)
returns table (rownumber bigint, help_id int, help_name varchar, description text, videopath varchar, thumbnail varchar,
    videotype varchar, isliteversion boolean, views bigint, totalcount bigint)
language sql as $$
    select * from (
        select row_number() over (order by h.orderno, h.help_id) as rn, h.help_id, h.help_name, h.description,
            h.videopath, h.thumbnail, h.videotype, h.isliteversion,
            (select count(*) from help_video_views w where w.videoid = h.help_id) as views, count(*) over () as total
        from help_videos h
        where h.isactive and lower(h.domainname) = lower(p_domainname)
          and position(lower(coalesce(p_searchvideo, '')) in lower(h.help_name)) > 0
          and (nullif(p_isliteversion, '') is null or h.isliteversion = p_isliteversion::boolean)) as v
    where v.rn between p_start and p_end
    order by 1
$$;

create function usp_inserthelpvideoviews(p_videoid int, p_profileid int)
returns void language sql as $$
    insert into help_video_views (videoid, profileid) values (p_videoid, p_profileid)
$$;

create function usp_getlitevideosbytype(p_videotype varchar, p_domainname varchar)
returns setof help_videos language sql as $$
    select * from help_videos
    where isactive and isliteversion and lower(videotype) = lower(p_videotype) and lower(domainname) = lower(p_domainname)
    order by orderno, help_id
$$;

-- Puts the site images of the module's kind (@ModuleType) that the app button lacks into its library.
create function usp_addcallmoduledefaultimages(p_usermoduleid int, p_profileid int, p_userid int, p_cuserid int,
    p_moduletype varchar default null)
returns void language sql as $$
    insert into call_module_images (usermoduleid, profileid, userid, createduser, imagepath, imagename, imagedimension)
    select distinct on (s.imagepath) p_usermoduleid, p_profileid, p_userid, p_cuserid, s.imagepath, s.imagename,
        s.imagedimension
    from system_images s
    where lower(s.modulename) = lower(p_moduletype)
      and not exists (select 1 from call_module_images c
                      where c.usermoduleid = p_usermoduleid and c.imagepath = s.imagepath and not c.isdeleted)
    order by s.imagepath, s.imageid
$$;

create function usp_m_insert_otp_log(p_pid int, p_appid int, p_otp varchar default null, p_uniqueid varchar default null,
    p_mobilenumber varchar default null, p_name varchar default null, p_emailid varchar default null,
    p_moduletype varchar default null)
returns void language sql as $$
    insert into otp_logs (otp, pid, appid, uniqueid, mobilenumber, name, emailid, moduletype)
    values (p_otp, p_pid, p_appid, p_uniqueid, p_mobilenumber, p_name, p_emailid, p_moduletype)
$$;

create function usp_getcountry()
returns setof countries language sql as $$
    select * from countries order by countryname
$$;

-- The calls app users made through the profile's public call add-ons, the newest first.
create function usp_getpubliccallalerts(p_profileid int)
returns setof call_addons_history language sql as $$
    select h.* from call_addons_history h join user_custom_modules m on m.usermoduleid = h.usermoduleid
    where h.profileid = p_profileid and m.buttontype = 'PublicCall'
    order by h.calladdonshistoryid desc
$$;

-- The calls app users made through the profile's private call add-ons, the newest first.
create function usp_getprivatecallalerts(p_profileid int)
returns setof call_addons_history language sql as $$
    select h.* from call_addons_history h join user_custom_modules m on m.usermoduleid = h.usermoduleid
    where h.profileid = p_profileid and m.buttontype = 'PrivateCall'
    order by h.calladdonshistoryid desc
$$;

create function usp_inserterrorlogdetails(p_type varchar default null, p_pagename varchar default null,
    p_methodname varchar default null, p_message varchar default null, p_stacktrace varchar default null,
    p_innerexeception varchar default null, p_data varchar default null, p_projectsource varchar default null)
returns void language sql as $$
    insert into error_logs (logtype, pagename, methodname, message, stacktrace, innerexception, data, projectsource)
    values (p_type, p_pagename, p_methodname, p_message, p_stacktrace, p_innerexeception, p_data, p_projectsource)
$$;

-- The items the site suggests for a new call add-on of the kind.
create function usp_getcallmoduledefaultitems(p_domainname varchar, p_moduletype varchar)
returns setof call_module_default_items language sql as $$
    select * from call_module_default_items
    where lower(domainname) = lower(p_domainname) and lower(moduletype) = lower(p_moduletype)
    order by orderno, itemid
$$;

-- Saves a public call add-on item: a new one (last in the button's order) where @CustomID is 0, else the one it names;
-- returns its id.
create function usp_insertpubliccallindexdata(p_customid int, p_profileid int, p_userid int, p_isautoemail boolean,
    p_isautotextmessage boolean, p_isgpsinformation boolean, p_isallphoneinformation boolean, p_isactive boolean,
    p_createduser int, p_modifyuser int, p_usermoduleid int, p_isdeleted boolean, p_ispublish boolean,
    p_ispublic boolean, p_isvisible boolean, p_isinitiatesphonecall boolean, p_ispredefinedmessage boolean,
    p_isanonymous boolean, p_isuploadimage boolean, p_title varchar default null, p_imageurls varchar default null,
    p_mobilenumber varchar default null, p_email_description varchar default null,
    p_email_groupids varchar default null, p_sms_description varchar default null, p_sms_groupids varchar default null,
    p_email_subject varchar default null, p_sms_subject varchar default null, p_description varchar default null,
    p_preview_html varchar default null, p_appuseranonymoustype int default null, p_categoryid int default null)
returns table (customid int) language plpgsql as $$
begin
    if p_customid > 0 then
        return query
        update call_index_items i
        set profileid = p_profileid, userid = p_userid, usermoduleid = p_usermoduleid, title = p_title,
            imageurls = p_imageurls, mobilenumber = p_mobilenumber, isautoemail = p_isautoemail,
            email_subject = p_email_subject, email_description = p_email_description, email_groupids = p_email_groupids,
            isautotextmessage = p_isautotextmessage, sms_subject = p_sms_subject, sms_description = p_sms_description,
            sms_groupids = p_sms_groupids, isgpsinformation = p_isgpsinformation,
            isallphoneinformation = p_isallphoneinformation, isinitiatesphonecall = p_isinitiatesphonecall,
            ispredefinedmessage = p_ispredefinedmessage, isuploadimage = p_isuploadimage, isanonymous = p_isanonymous,
            appuseranonymoustype = coalesce(p_appuseranonymoustype, i.appuseranonymoustype),
            categoryid = coalesce(p_categoryid, i.categoryid), description = p_description,
            preview_html = p_preview_html, isactive = p_isactive, isdeleted = p_isdeleted, ispublish = p_ispublish,
            ispublic = p_ispublic, isvisible = p_isvisible, modifyuser = p_modifyuser, modifieddate = now()
        where i.customid = p_customid
        returning i.customid;
    else
        return query
        insert into call_index_items as i (profileid, userid, usermoduleid, title, imageurls, mobilenumber, isautoemail,
            email_subject, email_description, email_groupids, isautotextmessage, sms_subject, sms_description,
            sms_groupids, isgpsinformation, isallphoneinformation, isinitiatesphonecall, ispredefinedmessage,
            isuploadimage, isanonymous, appuseranonymoustype, categoryid, description, preview_html, isactive,
            isdeleted, ispublish, ispublic, isvisible, orderno, createduser)
        values (p_profileid, p_userid, p_usermoduleid, p_title, p_imageurls, p_mobilenumber, p_isautoemail,
            p_email_subject, p_email_description, p_email_groupids, p_isautotextmessage, p_sms_subject,
            p_sms_description, p_sms_groupids, p_isgpsinformation, p_isallphoneinformation, p_isinitiatesphonecall,
            p_ispredefinedmessage, p_isuploadimage, p_isanonymous, p_appuseranonymoustype, p_categoryid,
            p_description, p_preview_html, p_isactive, p_isdeleted, p_ispublish, p_ispublic, p_isvisible,
            (select coalesce(max(c.orderno), 0) + 1 from call_index_items c where c.usermoduleid = p_usermoduleid),
            p_createduser)
        returning i.customid;
    end if;
end
$$;

-- Adds an app button to the profile; returns its id (the UserModuleID).
create function usp_insertusercustommodules(p_profileid int, p_userid int, p_createduser int, p_moduleid int,
    p_isactive boolean, p_createddate timestamp, p_modifydate timestamp, p_expireddate timestamp,
    p_ishaschilds boolean, p_appicon varchar default null, p_tabname varchar default null,
    p_buttontype varchar default null, p_purchasetype varchar default null, p_manageurl varchar default null,
    p_accesstype varchar default null, p_orderdetailsid int default null)
returns table (usermoduleid int) language sql as $$
    insert into user_custom_modules (profileid, userid, createduser, moduleid, appicon, tabname, isactive, createddate,
        modifydate, expireddate, buttontype, purchasetype, manageurl, ishaschilds, accesstype, orderdetailsid)
    values (p_profileid, p_userid, p_createduser, p_moduleid, p_appicon, p_tabname, p_isactive, p_createddate,
        p_modifydate, p_expireddate, p_buttontype, p_purchasetype, p_manageurl, p_ishaschilds, p_accesstype,
        p_orderdetailsid)
    returning usermoduleid
$$;

create function usp_inserterrorlog(p_logtype varchar default null, p_message varchar default null,
    p_stacktrace varchar default null, p_innerexpception varchar default null, p_data varchar default null,
    p_pagename varchar default null, p_methodname varchar default null)
returns void language sql as $$
    insert into error_logs (logtype, message, stacktrace, innerexception, data, pagename, methodname)
    values (p_logtype, p_message, p_stacktrace, p_innerexpception, p_data, p_pagename, p_methodname)
$$;

-- The tab name of the user's (active) app button of the type.
create function usp_gettabnamebytype(p_userid int, p_tabtype varchar)
returns table (tabname varchar) language sql as $$
    select m.tabname from user_custom_modules m
    where m.userid = p_userid and lower(m.buttontype) = lower(p_tabtype) and m.isactive
    order by m.usermoduleid limit 1
$$;

create function usp_getsystemimages(p_modulename varchar, p_domainname varchar)
returns setof system_images language sql as $$
    select * from system_images
    where lower(modulename) = lower(p_modulename) and lower(domainname) = lower(p_domainname)
    order by orderno, imageid
$$;

-- The dashboard's counts: the calls app users made through the profile's public and private call add-ons, and the
-- user's campaign messages not read yet (the profile owner's where @UserID is 0).
create function usp_getallappmessagescountfordashboard(p_userid int, p_profileid int)
returns table (publiccallscount int, privatecallscount int, unreadmessagescount int) language sql as $$
    select
        (select count(*)::int from call_addons_history h join user_custom_modules m on m.usermoduleid = h.usermoduleid
         where h.profileid = p_profileid and m.buttontype = 'PublicCall'),
        (select count(*)::int from call_addons_history h join user_custom_modules m on m.usermoduleid = h.usermoduleid
         where h.profileid = p_profileid and m.buttontype = 'PrivateCall'),
        (select count(*)::int from email_contacts c
         where not c.isread and c.userid = coalesce(nullif(p_userid, 0),
             (select b.userid from business_profiles b where b.profileid = p_profileid)))
$$;

-- Uses @UsageReduceQuantity of the profile's private QR connect credits; refused where fewer remain.
create function usp_updateprivateqrconnectcreditsreduceusage(p_profileid int, p_usagereducequantity int)
returns void language plpgsql as $$
begin
    update qrconnect_credits set usedcredits = usedcredits + p_usagereducequantity, modifieddate = now()
    where profileid = p_profileid and totalcredits - usedcredits >= p_usagereducequantity;
    if not found then
        raise exception 'The profile has not enough private QR connect credits.';
    end if;
end
$$;

-- The user's shares on the medium, the newest first.
create function usp_getsocialsharedetails(p_userid int, p_mediatype varchar default null)
returns setof auto_share_details language sql as $$
    select * from auto_share_details where userid = p_userid and mediatype is not distinct from p_mediatype
    order by id desc
$$;

-- Sets the status flag and the send status of the user's share of the content on the medium.
create function usp_updatesocialsharestatus(p_userid int, p_statusflag int, p_contentid int, p_sentflag int,
    p_mediatype varchar default null)
returns void language sql as $$
    update auto_share_details set statusflag = p_statusflag, sendstatus = p_sentflag, modifieddate = now()
    where userid = p_userid and contentid = p_contentid and mediatype is not distinct from p_mediatype
$$;
