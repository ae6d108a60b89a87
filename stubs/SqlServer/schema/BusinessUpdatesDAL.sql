-- Procedures of src/BusinessUpdatesDAL.cs.

-- The campaigns of a mail kind (@MailType / @ModuleType): 'BusinessUpdate' (itemid an update) or 'Bulletin' (a bulletin).
create function mail_campaigns(p_mailtype varchar)
returns table (schid int, itemid int, senderuserid int, senderprofileid int, sendingdate timestamp, sentflag int,
    iscancelled boolean, receiveremailid text) language sql as $$
    select s.schid, s.businessupdateid, s.senderuserid, s.senderprofileid, s.sendingdate, s.sentflag, s.iscancelled,
        s.receiveremailid
    from business_update_schedules s where lower(p_mailtype) = 'businessupdate'
    union all
    select b.schid, b.bulletinid, b.senderuserid, b.senderprofileid, b.sendingdate, b.sentflag, b.iscancelled,
        b.receiveremailid
    from bulletin_schedules b where lower(p_mailtype) = 'bulletin'
$$;

create function usp_getallbusinessupdates(p_profileid int)
returns setof business_updates language sql as $$
    select * from business_updates where profileid = p_profileid order by orderno, updateid
$$;

create function usp_getactivebusinessupdates(p_profileid int)
returns setof business_updates language sql as $$
    select * from business_updates where profileid = p_profileid and status order by orderno, updateid
$$;

-- Inserts the update (@UpdateId 0) or changes the update @UpdateId.
create function usp_insertbusinessupdatedetails(p_updateid int, p_profileid int, p_status boolean,
    p_updatetext text default null, p_updatetype varchar default null, p_updatetitle varchar default null,
    p_updatename varchar default null)
returns void language plpgsql as $$
begin
    if coalesce(p_updateid, 0) <= 0 then
        insert into business_updates (profileid, updatetext, updatetype, updatetitle, updatename, status)
        values (p_profileid, p_updatetext, p_updatetype, p_updatetitle, p_updatename, p_status);
    else
        update business_updates
        set profileid = p_profileid, updatetext = p_updatetext, updatetype = p_updatetype, updatetitle = p_updatetitle,
            updatename = p_updatename, status = p_status, modifieddate = now()
        where updateid = p_updateid;
    end if;
end
$$;

create function usp_getbusinessupdatewithupdateid(p_updateid int)
returns setof business_updates language sql as $$
    select * from business_updates where updateid = p_updateid
$$;

create function usp_delete_businessupdatedetails(p_updateid int)
returns void language sql as $$
    delete from business_updates where updateid = p_updateid
$$;

create function usp_getupdatebusinessupdatestext(p_updateid int)
returns table (updateid int, updatename varchar, updatetitle varchar, updatetext text, edithtml text) language sql as $$
    select updateid, updatename, updatetitle, updatetext, edithtml from business_updates where updateid = p_updateid
$$;

create function usp_statuschg_businessupdatedetails(p_updateid int, p_status boolean)
returns void language sql as $$
    update business_updates set status = p_status, modifieddate = now() where updateid = p_updateid
$$;

-- Schedules a campaign of the update (@ID: the user who schedules it); returns its id.
create function usp_insertbusinessupdateschduledetails(p_businessupdateid int, p_senderprofileid int,
    p_senderuserid int, p_sendingdate timestamp, p_scheduledate timestamp, p_sentflag int, p_istoday boolean,
    p_contactuschecked boolean, p_id int, p_verticalid int, p_businessupdatesubject varchar default null,
    p_receiveremailid text default null, p_shareupdate varchar default null)
returns table (schid int) language sql as $$
    insert into business_update_schedules (businessupdateid, senderprofileid, senderuserid, businessupdatesubject,
        receiveremailid, sendingdate, scheduledate, sentflag, istoday, contactuschecked, shareupdate, verticalid, createduser)
    values (p_businessupdateid, p_senderprofileid, p_senderuserid, p_businessupdatesubject, p_receiveremailid,
        p_sendingdate, p_scheduledate, p_sentflag, p_istoday, p_contactuschecked, p_shareupdate, p_verticalid, p_id)
    returning schid
$$;

-- The user's campaigns still to be sent.
create function usp_getschbusinessupdatecount(p_userid int)
returns bigint language sql as $$
    select count(*) from business_update_schedules where senderuserid = p_userid and sentflag = 0 and not iscancelled
$$;

-- The last sending date of the user's campaigns that are not cancelled (null where none).
create function usp_getbusinessupdatemaxschedulingdate(p_userid int)
returns timestamp language sql as $$
    select max(sendingdate) from business_update_schedules where senderuserid = p_userid and not iscancelled
$$;

create function usp_cancelbusinessupdatecampaign(p_schhisid int)
returns void language sql as $$
    update business_update_schedules set iscancelled = true, modifieddate = now() where schid = p_schhisid and not iscancelled
$$;

-- Counts one more business update sending in the user's usage of the day of @UsageDate.
create function usp_updatebusinessupdatedaylimitcount(p_userid int, p_usagedate timestamp)
returns void language plpgsql as $$
begin
    update user_contact_usage set businessupdateusage = businessupdateusage + 1, modifieddate = now()
    where userid = p_userid and usagedate = p_usagedate::date;
    if not found then
        insert into user_contact_usage (userid, usagedate, businessupdateusage) values (p_userid, p_usagedate::date, 1);
    end if;
end
$$;

-- The campaign with its update's and its business profile's details.
create function usp_getscheduledbusinessupdatedetailsbyscheduledid(p_schhisid int)
returns table (schid int, businessupdateid int, senderprofileid int, senderuserid int, businessupdatesubject varchar,
    receiveremailid text, sendingdate timestamp, scheduledate timestamp, sentflag int, iscancelled boolean,
    updatename varchar, updatetitle varchar, updatetext text, edithtml text, profilename varchar, email varchar)
language sql as $$
    select s.schid, s.businessupdateid, s.senderprofileid, s.senderuserid, s.businessupdatesubject, s.receiveremailid,
        s.sendingdate, s.scheduledate, s.sentflag, s.iscancelled, u.updatename, u.updatetitle, u.updatetext, u.edithtml,
        p.profilename, p.email
    from business_update_schedules s left join business_updates u on u.updateid = s.businessupdateid
        left join business_profiles p on p.profileid = s.senderprofileid
    where s.schid = p_schhisid
$$;

-- The user's campaigns of the update @SchID on the day of @Date that are not cancelled.
create function usp_getbusinessupdatecountfordayanduserid(p_userid int, p_date timestamp, p_schid int)
returns bigint language sql as $$
    select count(*) from business_update_schedules
    where senderuserid = p_userid and businessupdateid = p_schid and sendingdate::date = p_date::date and not iscancelled
$$;

-- Opts the address out of the user's campaign @SchHisID: 1 when recorded, 0 where the user has no such
-- campaign or the address is opted out of it already.
create function usp_unsubscribebusinessemail(p_userid int, p_schhisid int, p_useremail varchar)
returns table (unsubscribed int) language plpgsql as $$
begin
    if not exists (select 1 from business_update_schedules s where s.schid = p_schhisid and s.senderuserid = p_userid)
       or exists (select 1 from email_optouts o where o.userid = p_userid and o.schhisid = p_schhisid
                  and o.emailtype = 'BusinessUpdate' and lower(o.useremail) = lower(p_useremail)) then
        return query select 0;
        return;
    end if;
    insert into email_optouts (userid, useremail, schhisid, emailtype) values (p_userid, p_useremail, p_schhisid, 'BusinessUpdate');
    return query select 1;
end
$$;

create function usp_getalloptoutscountforbusinessupdatemasterid(p_userid int, p_schhisid int)
returns bigint language sql as $$
    select count(*) from email_optouts where userid = p_userid and schhisid = p_schhisid and emailtype = 'BusinessUpdate'
$$;

-- Marks the user's campaign sent, with its counts (@ID: the user who sends it).
create function usp_updatemasterbusinessupdateschcount(p_schhisid int, p_userid int, p_totalcount int,
    p_selectedcount int, p_sentdate timestamp, p_id int)
returns void language sql as $$
    update business_update_schedules
    set sentflag = 1, totalcount = p_totalcount, selectedcount = p_selectedcount, sentdate = p_sentdate,
        modifieduser = p_id, modifieddate = now()
    where schid = p_schhisid and senderuserid = p_userid
$$;

-- The addresses the user's campaigns send to on the day of @SendingDate.
create function usp_checkemailscountonsendingdateforbusinessupdate(p_sendingdate timestamp, p_userid int)
returns bigint language sql as $$
    select count(*)
    from business_update_schedules s, regexp_split_to_table(coalesce(s.receiveremailid, ''), '[,;[:space:]]+') e
    where s.senderuserid = p_userid and s.sendingdate::date = p_sendingdate::date and not s.iscancelled and e <> ''
$$;

-- Moves the campaign @BusinessUpdateId (a SchHisID) to @SendingDate.
create function usp_updatebusinessupdatesendingdate(p_businessupdateid int, p_sendingdate timestamp)
returns void language sql as $$
    update business_update_schedules set sendingdate = p_sendingdate, modifieddate = now() where schid = p_businessupdateid
$$;

-- The update's campaigns still to be sent.
create function usp_getbusinessupdatecampaigncount(p_businessupdatehisid int)
returns bigint language sql as $$
    select count(*) from business_update_schedules
    where businessupdateid = p_businessupdatehisid and sentflag = 0 and not iscancelled
$$;

-- The update's campaigns, the latest sending first, with the update's name and title.
create function usp_getbusinessupdatemasterdetailsbybusinessupdateid(p_businessupdateid int)
returns table (schid int, businessupdateid int, senderprofileid int, senderuserid int, businessupdatesubject varchar,
    receiveremailid text, sendingdate timestamp, scheduledate timestamp, sentflag int, iscancelled boolean,
    totalcount int, selectedcount int, sentdate timestamp, updatename varchar, updatetitle varchar) language sql as $$
    select s.schid, s.businessupdateid, s.senderprofileid, s.senderuserid, s.businessupdatesubject, s.receiveremailid,
        s.sendingdate, s.scheduledate, s.sentflag, s.iscancelled, s.totalcount, s.selectedcount, s.sentdate,
        u.updatename, u.updatetitle
    from business_update_schedules s join business_updates u on u.updateid = s.businessupdateid
    where s.businessupdateid = p_businessupdateid
    order by s.sendingdate desc, s.schid desc
$$;

-- The user's campaigns of the update still to be sent.
create function usp_checkunsentemailsforbusinessupdatedelete(p_businessupdateid int, p_userid int)
returns bigint language sql as $$
    select count(*) from business_update_schedules
    where businessupdateid = p_businessupdateid and senderuserid = p_userid and sentflag = 0 and not iscancelled
$$;

create function usp_getmaxbusinessupdateidforbusinessupdate()
returns int language sql as $$
    select coalesce(max(updateid), 0) from business_updates
$$;

-- The opt-outs of the update's campaigns (single) and of all its owner's emails (global).
create function usp_getoptoutcountforbusinessupdates(p_updateid int)
returns table (singlecount int, globalcount int) language sql as $$
    select (select count(*) from email_optouts o join business_update_schedules s on s.schid = o.schhisid
            where o.emailtype = 'BusinessUpdate' and s.businessupdateid = p_updateid)::int,
           (select count(*) from email_optouts o
            where o.schhisid is null and o.userid in (select p.userid from business_updates u
                join business_profiles p on p.profileid = u.profileid where u.updateid = p_updateid))::int
$$;

-- The opens of the user's campaigns of the kind @MailType, of the item @ModuleID (0: of all the user's items).
create function usp_getopenedmailsforid(p_userid int, p_moduleid int, p_mailtype varchar)
returns bigint language sql as $$
    select count(*) from email_opens o join mail_campaigns(p_mailtype) c on c.schid = o.schhisid
    where lower(o.emailtype) = lower(p_mailtype) and c.senderuserid = p_userid and (p_moduleid = 0 or c.itemid = p_moduleid)
$$;

-- The opens of the campaigns of the item @MailID of the kind @MailType (an update, or a bulletin of BulletinDAL.cs).
create function usp_getopenedmailsforupdateid(p_mailid int, p_mailtype varchar)
returns setof email_opens language sql as $$
    select o.* from email_opens o join mail_campaigns(p_mailtype) c on c.schid = o.schhisid
    where lower(o.emailtype) = lower(p_mailtype) and c.itemid = p_mailid
    order by o.createddate, o.id
$$;

-- The profile's latest active update.
create function usp_gettop1profilebusinessupdatesinfobyprofileid(p_profileid int)
returns setof business_updates language sql as $$
    select * from business_updates where profileid = p_profileid and status
    order by coalesce(publish_date, createddate) desc, updateid desc limit 1
$$;

create function usp_getactivebusinessupdatescountbyprofileid(p_profileid int)
returns table (activecount int) language sql as $$
    select count(*)::int from business_updates where profileid = p_profileid and status
$$;

-- Sets the status of the profile's update (@ID: the user who changes it).
create function usp_updatebusinessupdatestatus(p_updateid int, p_status boolean, p_profileid int, p_id int)
returns void language sql as $$
    update business_updates set status = p_status, modifieduser = p_id, modifieddate = now()
    where updateid = p_updateid and profileid = p_profileid
$$;

-- The campaign with its update's details.
create function usp_getbusinessupdatedetailsbyschid(p_schid int)
returns table (schid int, businessupdateid int, senderprofileid int, senderuserid int, businessupdatesubject varchar,
    receiveremailid text, sendingdate timestamp, scheduledate timestamp, sentflag int, istoday boolean,
    contactuschecked boolean, shareupdate varchar, verticalid int, iscancelled boolean, updatename varchar,
    updatetitle varchar, updatetext text, edithtml text, listdescription text, iscall boolean, iscontactus boolean)
language sql as $$
    select s.schid, s.businessupdateid, s.senderprofileid, s.senderuserid, s.businessupdatesubject, s.receiveremailid,
        s.sendingdate, s.scheduledate, s.sentflag, s.istoday, s.contactuschecked, s.shareupdate, s.verticalid,
        s.iscancelled, u.updatename, u.updatetitle, u.updatetext, u.edithtml, u.listdescription, u.iscall, u.iscontactus
    from business_update_schedules s left join business_updates u on u.updateid = s.businessupdateid
    where s.schid = p_schid
$$;

-- Inserts the update (@UpdateId 0) or changes it (@ID: the user who saves it); returns its id (no row for an unknown id).
create function usp_insertbusinessupdatedetailsnew(p_updateid int, p_profileid int, p_status boolean,
    p_ispublished boolean, p_ispublic boolean, p_id int, p_iscall boolean, p_iscontactus boolean,
    p_publish_date timestamp, p_published_by int, p_exdate timestamp,
    p_isdesktoppoc boolean default false, p_updatetext text default null, p_updatetitle varchar default null,
    p_updatename varchar default null, p_edithtml text default null, p_listdescription text default null)
returns table (updateid int) language plpgsql as $$
begin
    if coalesce(p_updateid, 0) <= 0 then
        return query
        insert into business_updates (profileid, updatetext, updatetitle, updatename, status, ispublished, ispublic,
            publish_date, edithtml, published_by, listdescription, exdate, iscall, iscontactus, isdesktoppoc, createduser)
        values (p_profileid, p_updatetext, p_updatetitle, p_updatename, p_status, p_ispublished, p_ispublic,
            p_publish_date, p_edithtml, p_published_by, p_listdescription, p_exdate, p_iscall, p_iscontactus,
            p_isdesktoppoc, p_id)
        returning business_updates.updateid;
    else
        return query
        update business_updates u
        set profileid = p_profileid, updatetext = p_updatetext, updatetitle = p_updatetitle, updatename = p_updatename,
            status = p_status, ispublished = p_ispublished, ispublic = p_ispublic, publish_date = p_publish_date,
            edithtml = p_edithtml, published_by = p_published_by, listdescription = p_listdescription,
            exdate = p_exdate, iscall = p_iscall, iscontactus = p_iscontactus, isdesktoppoc = p_isdesktoppoc,
            modifieduser = p_id, modifieddate = now()
        where u.updateid = p_updateid
        returning u.updateid;
    end if;
end
$$;

-- Two row sets: the campaigns' counts and their opt-outs' count, of the update (@flag 0) or of the profile's updates (@flag 1).
create function usp_getupdatescount(p_updateid int, p_flag int, p_profileid int)
returns setof refcursor language plpgsql as $$
declare
    v_counts refcursor;
    v_optouts refcursor;
begin
    open v_counts for
        select count(*) as totalcount,
               count(*) filter (where s.sentflag = 1 and not s.iscancelled) as sentcount,
               count(*) filter (where s.sentflag = 0 and not s.iscancelled) as scheduledcount,
               count(*) filter (where s.iscancelled) as cancelledcount
        from business_update_schedules s
        where case when p_flag = 1 then s.senderprofileid = p_profileid else s.businessupdateid = p_updateid end;
    return next v_counts;
    open v_optouts for
        select count(*) as optoutcount
        from email_optouts o join business_update_schedules s on s.schid = o.schhisid and o.emailtype = 'BusinessUpdate'
        where case when p_flag = 1 then s.senderprofileid = p_profileid else s.businessupdateid = p_updateid end;
    return next v_optouts;
end
$$;

-- The profile's campaigns that were sent, with their updates' names and titles.
create function usp_getsentbusinessupdates(p_profileid int)
returns table (schid int, businessupdateid int, updatename varchar, updatetitle varchar, businessupdatesubject varchar,
    receiveremailid text, sendingdate timestamp, sentdate timestamp, totalcount int, selectedcount int) language sql as $$
    select s.schid, s.businessupdateid, u.updatename, u.updatetitle, s.businessupdatesubject, s.receiveremailid,
        s.sendingdate, s.sentdate, s.totalcount, s.selectedcount
    from business_update_schedules s left join business_updates u on u.updateid = s.businessupdateid
    where s.senderprofileid = p_profileid and s.sentflag = 1 and not s.iscancelled
    order by s.sendingdate desc, s.schid desc
$$;

-- The campaigns still to be sent of the item @UpdateID of the kind @ModuleType (as mail_campaigns).
create function usp_getschedulesemailsbyupateid(p_updateid int, p_moduletype varchar)
returns table (schid int, itemid int, senderuserid int, sendingdate timestamp, receiveremailid text) language sql as $$
    select c.schid, c.itemid, c.senderuserid, c.sendingdate, c.receiveremailid from mail_campaigns(p_moduletype) c
    where c.itemid = p_updateid and c.sentflag = 0 and not c.iscancelled
    order by c.sendingdate, c.schid
$$;

-- True where none of the user's profiles has an update of the name (in any case).
create function usp_checkupdatenameavailable(p_update_name varchar, p_userid int)
returns boolean language sql as $$
    select not exists (select 1 from business_updates u join business_profiles p on p.profileid = u.profileid
                       where p.userid = p_userid and lower(u.updatename) = lower(p_update_name))
$$;

-- Copies the update under the new name, unpublished; returns the copy's id (no row for an unknown update).
create function usp_copyupdatedetails(p_sender_userid int, p_oldupdateid int, p_update_name varchar)
returns table (updateid int) language sql as $$
    insert into business_updates (profileid, updatename, updatetitle, updatetext, updatetype, status, ispublic,
        edithtml, listdescription, exdate, iscall, iscontactus, isdesktoppoc, createduser)
    select profileid, p_update_name, updatetitle, updatetext, updatetype, status, ispublic, edithtml, listdescription,
        exdate, iscall, iscontactus, isdesktoppoc, p_sender_userid
    from business_updates where updateid = p_oldupdateid
    returning updateid
$$;

-- The bounced mails of the campaigns of the item @MailID of the kind @MailType (an update, or a bulletin of BulletinDAL.cs).
create function usp_getbouncedemailsforupdateid(p_mailid int, p_mailtype varchar)
returns setof email_bounces language sql as $$
    select b.* from email_bounces b join mail_campaigns(p_mailtype) c on c.schid = b.schhisid
    where lower(b.emailtype) = lower(p_mailtype) and c.itemid = p_mailid
    order by b.createddate, b.id
$$;

-- Publishes or unpublishes the user's update, or all the user's updates where @Flag is true.
create function usp_updatepublishedupdates(p_flag boolean, p_userid int, p_modifieduserid int, p_updateid int,
    p_ispublished boolean, p_publishdate timestamp)
returns void language sql as $$
    update business_updates
    set ispublished = p_ispublished, publish_date = p_publishdate, published_by = p_modifieduserid,
        modifieduser = p_modifieduserid, modifieddate = now()
    where (p_flag or updateid = p_updateid)
      and profileid in (select profileid from business_profiles where userid = p_userid)
$$;

-- The updates of the user's profiles.
create function usp_getupdates(p_userid int)
returns setof business_updates language sql as $$
    select u.* from business_updates u join business_profiles p on p.profileid = u.profileid
    where p.userid = p_userid order by u.orderno, u.updateid
$$;

-- Sets the update's display order (@ID: the user who changes it).
create function usp_updatebusinessupdatesorder(p_updateid int, p_orderno int, p_id int)
returns void language sql as $$
    update business_updates set orderno = p_orderno, modifieduser = p_id, modifieddate = now() where updateid = p_updateid
$$;
