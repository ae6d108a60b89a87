-- Procedures of src/BusinessDAL.AlbumsAndCannedMessages.cs.

-- Keeps how the site's launch video plays for the user (@PlayType).
create function usp_updatelaunchplay(p_userid int, p_playtype varchar default null)
returns void language sql as $$
    update users set playtype = p_playtype where userid = p_userid
$$;

-- The user's app button @ManageID of the kind @ModuleType (its button type).
create function usp_gettabdetailsbymodule(p_moduletype varchar, p_manageid int, p_userid int)
returns setof user_custom_modules language sql as $$
    select * from user_custom_modules
    where usermoduleid = p_manageid and userid = p_userid and lower(buttontype) = lower(p_moduletype)
$$;

-- Moves the link @WebLinkID to the place @OrderNo (@ID, the acting user, is not kept).
create function usp_updateweblinksorder(p_weblinkid int, p_orderno int, p_id int default 0)
returns void language sql as $$
    update web_links set orderno = p_orderno where linkid = p_weblinkid
$$;

create function usp_getweblinksbyuserid(p_userid int)
returns setof web_links language sql as $$
    select * from web_links where userid = p_userid order by orderno nulls last, linkid
$$;

-- The user's active custom add-on buttons in their order.
create function usp_getcustommodulesbyuserid(p_userid int)
returns setof user_custom_modules language sql as $$
    select * from user_custom_modules
    where userid = p_userid and buttontype = 'CustomModule' and isactive order by orderno, usermoduleid
$$;

-- Removes the branded app order (its apporderstatusid) with its requests, further statuses and notes.
create function usp_deletebrandedappbyid(p_brandedorderid int)
returns void language sql as $$
    delete from branded_app_requests where brandedapp_orderid = p_brandedorderid;
    delete from branded_app_additional_statuses where brandedapp_orderid = p_brandedorderid;
    delete from branded_app_desk_notes where editbranedapp_id = p_brandedorderid;
    delete from branded_app_order_statuses where apporderstatusid = p_brandedorderid
$$;

-- The parent profiles (see parent_profiles) with their owners.
create function usp_getallparentusers()
returns table (profileid int, profilename varchar, userid int, username varchar, firstname varchar, lastname varchar,
    email varchar)
language sql as $$
    select b.profileid, b.profilename, b.userid, u.username, u.firstname, u.lastname, coalesce(u.email, b.email)
    from parent_profiles() b left join users u on u.userid = b.userid
    order by b.profilename, b.profileid
$$;

-- The users who took a step in the approval of the item @ItemID of the kind @ItemType (approval_process_details.uid)
-- of the owner @UserID, other than the associate @AssocUser: those who get a copy of the approval or rejection.
create function usp_getallapproverejectccusers(p_userid int, p_itemid int, p_itemtype varchar, p_assocuser int)
returns table (userid int, firstname varchar, lastname varchar, email varchar, initials varchar)
language sql as $$
    select u.userid, u.firstname, u.lastname, u.email, max(a.initials)
    from approval_process_details a join users u on u.userid = a.uid
    where a.userid = p_userid and lower(a.idtype) = lower(p_itemtype)
      and p_itemid in (a.surveyid, a.businessupdateid, a.eventid, a.customid, a.bulletinid)
      and a.uid <> p_assocuser
    group by u.userid, u.firstname, u.lastname, u.email
    order by u.firstname, u.lastname, u.userid
$$;

-- The users who took a step in the approval of the item @CustomID of the kind @ItemType of the owner @UserID, with
-- their latest step and its publish date.
create function usp_getallpublishersofitem(p_userid int, p_itemtype varchar, p_customid int)
returns table (userid int, firstname varchar, lastname varchar, email varchar, initials varchar, hdnprocess varchar,
    publish_date timestamp)
language sql as $$
    select distinct on (u.userid) u.userid, u.firstname, u.lastname, u.email, a.initials, a.hdnprocess, a.publish_date
    from approval_process_details a join users u on u.userid = a.uid
    where a.userid = p_userid and lower(a.idtype) = lower(p_itemtype)
      and p_customid in (a.surveyid, a.businessupdateid, a.eventid, a.customid, a.bulletinid)
    order by u.userid, a.id desc
$$;

-- The store links of the profile's latest branded app.
create function usp_getappstorelinks(p_pid int)
returns table (apporderstatusid int, appdisplayname varchar, ios_url varchar, android_url varchar, windows_url varchar,
    website_url varchar, qrcode_store_url varchar)
language sql as $$
    select apporderstatusid, appdisplayname, ios_url, android_url, windows_url, website_url, qrcode_store_url
    from branded_app_order_statuses where profileid = p_pid order by apporderstatusid desc limit 1
$$;

-- The user's active contact groups of the kind @GroupType that belong to the private app button @UserModuleID.
create function usp_getgroupnamesforprivatemodule(p_userid int, p_grouptype varchar, p_usermoduleid int)
returns setof user_contact_groups language sql as $$
    select * from user_contact_groups
    where userid = p_userid and lower(grouptype) = lower(p_grouptype) and usermoduleid = p_usermoduleid and active_flag
    order by contactgroupname, cid
$$;

-- The user's contacts in groups of the private app button @UserModuleID: all where @CheckSelectALL is 'All' or empty,
-- else those of the group of that name (@CheckFlag taken and unused, as in usp_getalluser_contacts).
create function usp_getalluser_contactsforprivatemodule(p_userid int, p_checkflag int default 0,
    p_checkselectall varchar default null, p_usermoduleid int default 0)
returns setof user_contacts language sql as $$
    select c.* from user_contacts c
    where c.userid = p_userid
      and (coalesce(lower(p_checkselectall), '') in ('', 'all') or lower(c.contactgroupname) = lower(p_checkselectall))
      and exists (select 1 from user_contact_groups g where g.userid = c.userid and g.usermoduleid = p_usermoduleid
          and lower(g.contactgroupname) = lower(c.contactgroupname))
    order by c.firstname, c.lastname, c.contactid
$$;

-- 'Registered' where the email is registered for the webinar; no row otherwise.
create function usp_checkvaliduserforwebnair(p_emailaddress varchar, p_systemscheduledid int)
returns table (status varchar) language sql as $$
    select 'Registered'::varchar from webinar_users
    where systemscheduledid = p_systemscheduledid and lower(emailaddress) = lower(p_emailaddress) limit 1
$$;

-- Registers the person for the webinar; returns the registration's id.
create function usp_insertwebnairuser(p_systemscheduledid int, p_emailaddress varchar, p_firstname varchar default null,
    p_lastname varchar default null, p_phonenumber varchar default null)
returns table (webinaruserid int) language sql as $$
    insert into webinar_users (systemscheduledid, emailaddress, firstname, lastname, phonenumber)
    values (p_systemscheduledid, p_emailaddress, p_firstname, p_lastname, p_phonenumber)
    returning webinaruserid
$$;

-- The webinar with the number of people registered for it.
create function usp_getwebnairdetails(p_systemscheduledid int)
returns table (systemscheduledid int, title varchar, description text, presenter varchar, scheduleddate timestamp,
    durationminutes int, joinurl varchar, registeredusers int)
language sql as $$
    select w.systemscheduledid, w.title, w.description, w.presenter, w.scheduleddate, w.durationminutes, w.joinurl,
        (select count(*)::int from webinar_users r where r.systemscheduledid = w.systemscheduledid)
    from system_webinars w where w.systemscheduledid = p_systemscheduledid and w.isactive
$$;

-- Marks the profile's background image as changed now (a new file under the same name).
create function usp_updatemodifieddateforbgimages(p_profileid int)
returns void language sql as $$
    update profile_bg_images set modifieddate = now() where profileid = p_profileid
$$;

-- Keeps whether the profile shows its background image.
create function usp_saveprofilebgimage(p_profileid int, p_isactive boolean, p_modifieduser int)
returns void language sql as $$
    insert into profile_bg_images (profileid, isactive, modifieduser, modifieddate)
    values (p_profileid, p_isactive, p_modifieduser, now())
    on conflict (profileid) do update
    set isactive = excluded.isactive, modifieduser = excluded.modifieduser, modifieddate = excluded.modifieddate
$$;

-- The profile's default (root) albums of the gallery types 'Gallery' and 'FanPage', where it has none yet.
create function usp_insertdefaultalbums(p_pid int, p_userid int)
returns void language sql as $$
    insert into albums (pid, userid, albumname, gallerytype, isroot)
    select p_pid, p_userid, t, t, true from unnest(array['Gallery', 'FanPage']) t
    where not exists (select 1 from albums a where a.pid = p_pid and a.gallerytype = t and a.isroot)
$$;

-- Adds an album (@AlbumID 0) or renames the album @AlbumID; returns its id, no row where no album has the id.
create function usp_insert_update_albumdetails(p_pid int, p_userid int, p_albumname varchar default null,
    p_albumuniquename varchar default null, p_gallerytype varchar default null, p_albumid int default 0)
returns table (albumid int) language plpgsql as $$
begin
    if coalesce(p_albumid, 0) <= 0 then
        return query insert into albums (pid, userid, albumname, albumuniquename, gallerytype)
            values (p_pid, p_userid, p_albumname, p_albumuniquename, p_gallerytype) returning albums.albumid;
    else
        return query update albums a set albumname = p_albumname, albumuniquename = p_albumuniquename,
            userid = p_userid, modifieddate = now()
            where a.albumid = p_albumid returning a.albumid;
    end if;
end
$$;

-- The profile's albums of the gallery type, the root album first, with their number of images.
create function usp_getactivealbumsbytype(p_pid int, p_gallerytype varchar)
returns table (albumid int, pid int, albumname varchar, albumuniquename varchar, gallerytype varchar, isroot boolean,
    imagecount int, createddate timestamp)
language sql as $$
    select a.albumid, a.pid, a.albumname, a.albumuniquename, a.gallerytype, a.isroot,
        (select count(*)::int from gallery_images i where i.albumid = a.albumid), a.createddate
    from albums a where a.pid = p_pid and lower(a.gallerytype) = lower(p_gallerytype)
    order by a.isroot desc, a.albumid
$$;

create function usp_getalbumdetailsbyalbumid(p_albumid int)
returns setof albums language sql as $$
    select * from albums where albumid = p_albumid
$$;

-- Removes the album and its images.
create function usp_deletealbum(p_albumid int)
returns void language sql as $$
    delete from gallery_images where albumid = p_albumid;
    delete from albums where albumid = p_albumid
$$;

create function usp_galleryimagesbyalbumid(p_albumid int)
returns setof gallery_images language sql as $$
    select * from gallery_images where albumid = p_albumid order by orderno, imgid
$$;

create function usp_insertgalleryimages(p_albumid int, p_orderno int, p_userid int, p_imgname varchar default null,
    p_imguniquename varchar default null, p_imgcaption varchar default null)
returns void language sql as $$
    insert into gallery_images (albumid, imgname, imguniquename, imgcaption, orderno, userid)
    values (p_albumid, p_imgname, p_imguniquename, p_imgcaption, p_orderno, p_userid)
$$;

create function usp_deletgalleryimagesbyimgid(p_imgid int)
returns void language sql as $$
    delete from gallery_images where imgid = p_imgid
$$;

-- Sets the image's order number where @Type is 'OrderNo', its caption where @Type is 'ImgCaption'.
create function usp_update_imgorderno_imgcaption(p_imgid int, p_orderno int, p_type varchar,
    p_imgcaption varchar default null)
returns void language sql as $$
    update gallery_images
    set orderno = case when lower(p_type) = 'orderno' then p_orderno else orderno end,
        imgcaption = case when lower(p_type) = 'imgcaption' then p_imgcaption else imgcaption end,
        modifieddate = now()
    where imgid = p_imgid and lower(p_type) in ('orderno', 'imgcaption')
$$;

-- 1 where another image of the album has the order number (on @ModeType 'Update' the image @ImgID itself does not
-- count), else 0.
create function usp_checkingexistedimgorderno(p_imgid int, p_orderno int, p_albumid int, p_modetype varchar)
returns table (isexists int) language sql as $$
    select count(*)::int from (select 1 from gallery_images
        where albumid = p_albumid and orderno = p_orderno and (lower(p_modetype) <> 'update' or imgid <> p_imgid)
        limit 1) x
$$;

-- The profile's default (root) album of the gallery type.
create function usp_getalbumidbygallerytype(p_gallerytype varchar, p_pid int)
returns setof albums language sql as $$
    select * from albums where pid = p_pid and lower(gallerytype) = lower(p_gallerytype) and isroot
    order by albumid limit 1
$$;

create function usp_getallcannedmessages(p_pid int)
returns setof canned_messages language sql as $$
    select * from canned_messages where profileid = p_pid and not isdeleted order by cannedmessageid
$$;

-- Adds a message (@CannedMessageID 0) or changes (or with @IsDeleted removes) the message @CannedMessageID; returns
-- its id, no row where no message has the id.
create function usp_insert_update_cannedmessage(p_cannedmessageid int, p_profileid int, p_userid int, p_cuserid int,
    p_muserid int, p_cdate timestamp, p_mdate timestamp, p_isdeleted boolean, p_messagetext varchar default null)
returns table (cannedmessageid int) language plpgsql as $$
begin
    if coalesce(p_cannedmessageid, 0) <= 0 then
        return query insert into canned_messages (profileid, userid, messagetext, cuserid, muserid, cdate, mdate, isdeleted)
            values (p_profileid, p_userid, p_messagetext, p_cuserid, p_muserid, p_cdate, p_mdate, p_isdeleted)
            returning canned_messages.cannedmessageid;
    else
        return query update canned_messages m set messagetext = coalesce(p_messagetext, m.messagetext),
            muserid = p_muserid, mdate = p_mdate, isdeleted = p_isdeleted
            where m.cannedmessageid = p_cannedmessageid returning m.cannedmessageid;
    end if;
end
$$;

create function usp_getmessagebycannedid(p_cannedmessageid int)
returns setof canned_messages language sql as $$
    select * from canned_messages where cannedmessageid = p_cannedmessageid and not isdeleted
$$;

-- The profile's own banner ads (not sponsors') until deleted, in their order; on @IsLiteVersion only those its app
-- shows.
create function usp_getuserbannerads(p_profileid int, p_isliteversion boolean default false)
returns setof banner_ads language sql as $$
    select * from banner_ads
    where profileid = p_profileid and not issponsor and isactive and (not p_isliteversion or isappdisplay)
    order by orderno, banneradid
$$;

-- Shows (@AppDisplay) or hides the banner ad in the app.
create function usp_updatebanneradappdisplay(p_bananeradid int, p_appdisplay boolean, p_modifieduser int)
returns void language sql as $$
    update banner_ads set isappdisplay = p_appdisplay, modifieduser = p_modifieduser, modifieddate = now()
    where banneradid = p_bananeradid
$$;
