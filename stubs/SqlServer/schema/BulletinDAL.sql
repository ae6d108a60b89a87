-- Procedures of src/BulletinDAL.cs.

-- The vertical's categories, with the user's bulletins in each.
create function usp_getbulletincategories(p_userid int, p_vertical varchar default null)
returns table (categoryid int, categoryname varchar, vertical_name varchar, iscontentmodule boolean, orderno int,
    bulletincount int) language sql as $$
    select c.categoryid, c.categoryname, c.vertical_name, c.iscontentmodule, c.orderno,
        (select count(*) from bulletins b where b.user_id = p_userid and b.category = c.categoryname)::int
    from bulletin_categories c where c.vertical_name = p_vertical
    order by c.orderno, c.categoryname
$$;

-- The templates of a vertical, with the user's mark on his favourites (and its id).
create function bulletin_user_templates(p_userid int)
returns table (template_bid int, categoryid int, categoryname varchar, vertical_name varchar, bulletin_title varchar,
    bulletin_html text, bulletin_xml text, thumbnail varchar, orderno int, isfavorite boolean, favoriteid int)
language sql as $$
    select t.template_bid, t.categoryid, c.categoryname, t.vertical_name, t.bulletin_title, t.bulletin_html, t.bulletin_xml,
        t.thumbnail, t.orderno, f.favoriteid is not null, f.favoriteid
    from bulletin_templates t
    join bulletin_categories c on c.categoryid = t.categoryid
    left join lateral (select min(f.favoriteid) as favoriteid from favorite_templates f
                       where f.userid = p_userid and f.templateid = t.template_bid) f on true
    where not t.isblank
    order by c.orderno, c.categoryname, t.orderno, t.template_bid
$$;

-- The templates of the vertical's category.
create function usp_getallbulletins(p_userid int, p_categoryid int, p_vertical varchar default null)
returns table (template_bid int, categoryid int, categoryname varchar, vertical_name varchar, bulletin_title varchar,
    bulletin_html text, bulletin_xml text, thumbnail varchar, orderno int, isfavorite boolean, favoriteid int)
language sql as $$
    select * from bulletin_user_templates(p_userid) t where t.categoryid = p_categoryid and t.vertical_name = p_vertical
$$;

-- The user's bulletins of the name (any case), the bulletin @TemplateBID (the one being saved) apart; @Type is not used.
create function usp_checkbulletin(p_userid int, p_bulletinname varchar, p_templatebid int, p_type varchar default null)
returns setof bulletins language sql as $$
    select * from bulletins
    where user_id = p_userid and lower(bulletin_title) = lower(p_bulletinname) and bulletin_id <> coalesce(p_templatebid, 0)
$$;

-- The user's bulletins of the category ('' or 'All': any); @Filter 1 published, 2 drafts, 3 archived, else all.
create function usp_getmanagebulletins(p_filter int, p_userid int, p_category varchar default null)
returns setof bulletins language sql as $$
    select * from bulletins
    where user_id = p_userid
      and (coalesce(p_category, '') in ('', 'All') or category = p_category)
      and case p_filter when 1 then ispublished and not isarchive
                        when 2 then not ispublished and not isarchive
                        when 3 then isarchive
                        else true end
    order by coalesce(modifieddate, createddate) desc, bulletin_id desc
$$;

create function usp_deletebulletin(p_bulletinid int)
returns void language sql as $$
    delete from bulletins where bulletin_id = p_bulletinid
$$;

-- A draft copy of the bulletin under the new title; returns its id (no row for an unknown bulletin).
create function usp_copybulletin(p_bulletinid int, p_bulletintitle varchar, p_userid int)
returns table (bulletin_id int) language sql as $$
    insert into bulletins (template_bid, user_id, profile_id, bulletin_title, bulletin_html, bulletin_xml, category,
        iscall, isphotocapture, iscontactus, isprivate, ispublic, isdesktoppoc, expiration_date, printerhtml, customxml,
        listdescription, orderno, created_user)
    select template_bid, user_id, profile_id, p_bulletintitle, bulletin_html, bulletin_xml, category,
        iscall, isphotocapture, iscontactus, isprivate, ispublic, isdesktoppoc, expiration_date, printerhtml, customxml,
        listdescription, orderno, p_userid
    from bulletins where bulletin_id = p_bulletinid
    returning bulletin_id
$$;

-- Renames the profile's bulletin (@ContentType 'Bulletin') or business update ('Update'); returns the rows renamed.
create function usp_renamecontent(p_contentid int, p_contenttitle varchar, p_modifieduser int, p_contenttype varchar,
    p_profileid int)
returns table (renamed int) language plpgsql as $$
declare
    v_count int := 0;
begin
    if lower(p_contenttype) = 'bulletin' then
        update bulletins set bulletin_title = p_contenttitle, modified_user = p_modifieduser, modifieddate = now()
        where bulletin_id = p_contentid and profile_id = p_profileid;
        get diagnostics v_count = row_count;
    elsif lower(p_contenttype) = 'update' then
        update business_updates set updatetitle = p_contenttitle, modifieduser = p_modifieduser, modifieddate = now()
        where updateid = p_contentid and profileid = p_profileid;
        get diagnostics v_count = row_count;
    end if;
    return query select v_count;
end
$$;

-- A template.
create function usp_getbulletinbyid(p_bulletinid int)
returns setof bulletin_templates language sql as $$
    select * from bulletin_templates where template_bid = p_bulletinid
$$;

create function usp_getbulletinlabeldata()
returns setof bulletin_labels language sql as $$
    select * from bulletin_labels order by orderno, labelid
$$;

create function usp_getbulletinlabeldatabyname(p_name varchar)
returns setof bulletin_labels language sql as $$
    select * from bulletin_labels where lower(name) = lower(p_name)
$$;

create function usp_getbulletindetailsbyid(p_bulletin_id int)
returns setof bulletins language sql as $$
    select * from bulletins where bulletin_id = p_bulletin_id
$$;

-- Inserts the bulletin (@Bulletin_ID 0) or updates it; returns its id (no row for an unknown id).
-- It is published where it has a publisher (@Published_By).
create function usp_insert_update_bulletindetails(p_bulletin_id int, p_template_bid int, p_created_user int,
    p_modified_user int, p_isarchive boolean, p_user_id int, p_profile_id int, p_iscall boolean, p_isphotocapture boolean,
    p_iscontactus boolean, p_isprivate boolean, p_ispublic boolean, p_expiration_date timestamp, p_publish_date timestamp,
    p_published_by int, p_isdesktoppoc boolean default false,
    p_bulletin_title varchar default null, p_bulletin_html text default null, p_bulletin_xml text default null,
    p_category varchar default null, p_printerhtml text default null, p_customxml text default null,
    p_listdescription text default null)
returns table (bulletin_id int) language plpgsql as $$
begin
    if coalesce(p_bulletin_id, 0) <= 0 then
        return query
        insert into bulletins (template_bid, user_id, profile_id, bulletin_title, bulletin_html, bulletin_xml, category,
            isarchive, iscall, isphotocapture, iscontactus, isprivate, ispublic, isdesktoppoc, ispublished, expiration_date,
            publish_date, published_by, printerhtml, customxml, listdescription, created_user, modified_user)
        values (p_template_bid, p_user_id, p_profile_id, p_bulletin_title, p_bulletin_html, p_bulletin_xml, p_category,
            p_isarchive, p_iscall, p_isphotocapture, p_iscontactus, p_isprivate, p_ispublic, p_isdesktoppoc,
            p_published_by is not null, p_expiration_date, p_publish_date, p_published_by, p_printerhtml, p_customxml,
            p_listdescription, p_created_user, p_modified_user)
        returning bulletins.bulletin_id;
    else
        return query
        update bulletins b
        set template_bid = p_template_bid, user_id = p_user_id, profile_id = p_profile_id, bulletin_title = p_bulletin_title,
            bulletin_html = p_bulletin_html, bulletin_xml = p_bulletin_xml, category = p_category, isarchive = p_isarchive,
            iscall = p_iscall, isphotocapture = p_isphotocapture, iscontactus = p_iscontactus, isprivate = p_isprivate,
            ispublic = p_ispublic, isdesktoppoc = p_isdesktoppoc, ispublished = p_published_by is not null,
            expiration_date = p_expiration_date, publish_date = p_publish_date, published_by = p_published_by,
            printerhtml = p_printerhtml, customxml = p_customxml, listdescription = p_listdescription,
            modified_user = p_modified_user, modifieddate = now()
        where b.bulletin_id = p_bulletin_id
        returning b.bulletin_id;
    end if;
end
$$;

-- The profile's published bulletins that are active, not archived and not expired.
create function usp_getactivebulletinsbyprofileid(p_profileid int)
returns setof bulletins language sql as $$
    select * from bulletins
    where profile_id = p_profileid and ispublished and status and not isarchive
      and (expiration_date is null or expiration_date >= current_date)
    order by orderno, bulletin_id
$$;

create function usp_getbulletins(p_userid int)
returns setof bulletins language sql as $$
    select * from bulletins where user_id = p_userid order by orderno, bulletin_id
$$;

create function usp_updatebulletinsorder(p_bulletinid int, p_orderno int, p_id int)
returns void language sql as $$
    update bulletins set orderno = p_orderno, modified_user = p_id, modifieddate = now() where bulletin_id = p_bulletinid
$$;

-- Publishes or unpublishes the user's bulletin; @Flag is not used.
create function usp_updatebulletinpublish(p_flag boolean, p_userid int, p_modifieduserid int, p_bulletinid int,
    p_ispublished boolean, p_publishdate timestamp)
returns void language sql as $$
    update bulletins
    set ispublished = p_ispublished, publish_date = p_publishdate,
        published_by = case when p_ispublished then p_modifieduserid end,
        modified_user = p_modifieduserid, modifieddate = now()
    where bulletin_id = p_bulletinid and user_id = p_userid
$$;

-- The user's campaigns still to be sent.
create function usp_getschbulletincount(p_userid int)
returns bigint language sql as $$
    select count(*) from bulletin_schedules where senderuserid = p_userid and sentflag = 0 and not iscancelled
$$;

-- The last sending date of the user's campaigns that are not cancelled (null where none).
create function usp_getbulletinmaxschedulingdate(p_userid int)
returns timestamp language sql as $$
    select max(sendingdate) from bulletin_schedules where senderuserid = p_userid and not iscancelled
$$;

-- The addresses the user's campaigns send to on the day of @SendingDate.
create function usp_checkemailscountonsendingdateforbulletin(p_sendingdate timestamp, p_userid int)
returns bigint language sql as $$
    select count(*)
    from bulletin_schedules s, regexp_split_to_table(coalesce(s.receiveremailid, ''), '[,;[:space:]]+') e
    where s.senderuserid = p_userid and s.sendingdate::date = p_sendingdate::date and not s.iscancelled and e <> ''
$$;

-- Inserts a campaign of the bulletin (@ID: the acting user); returns its id.
create function usp_insertbulletinscheduledetails(p_bulletinid int, p_senderprofileid int, p_senderuserid int,
    p_sendingdate timestamp, p_scheduledate timestamp, p_sentflag int, p_istoday boolean, p_contactuschecked boolean,
    p_id int, p_verticalid int, p_storelinkschecked boolean, p_schdulebulletinsubject varchar default null,
    p_receiveremailid text default null, p_group_id varchar default null, p_sharebulletin varchar default null)
returns table (schid int) language sql as $$
    insert into bulletin_schedules (bulletinid, senderprofileid, senderuserid, schdulebulletinsubject, receiveremailid,
        sendingdate, scheduledate, sentflag, istoday, group_id, contactuschecked, sharebulletin, verticalid,
        storelinkschecked, createduser)
    values (p_bulletinid, p_senderprofileid, p_senderuserid, p_schdulebulletinsubject, p_receiveremailid, p_sendingdate,
        p_scheduledate, p_sentflag, p_istoday, p_group_id, p_contactuschecked, p_sharebulletin, p_verticalid,
        p_storelinkschecked, p_id)
    returning schid
$$;

create function usp_getscheduledbulletindetailsbyscheduledid(p_schhisid int)
returns setof bulletin_schedules language sql as $$
    select * from bulletin_schedules where schid = p_schhisid
$$;

create function usp_cancelbulletincampaign(p_schhisid int)
returns void language sql as $$
    update bulletin_schedules set iscancelled = true where schid = p_schhisid and not iscancelled
$$;

-- The bulletin's campaigns with its title (@Sent: the sent ones only), the latest sending first.
create function bulletin_campaigns(p_bulletinid int, p_sent boolean)
returns table (schid int, bulletinid int, bulletin_title varchar, schdulebulletinsubject varchar, receiveremailid text,
    sendingdate timestamp, scheduledate timestamp, sentflag int, iscancelled boolean) language sql as $$
    select s.schid, s.bulletinid, b.bulletin_title, s.schdulebulletinsubject, s.receiveremailid, s.sendingdate,
        s.scheduledate, s.sentflag, s.iscancelled
    from bulletin_schedules s left join bulletins b on b.bulletin_id = s.bulletinid
    where s.bulletinid = p_bulletinid and (not p_sent or (s.sentflag = 1 and not s.iscancelled))
    order by s.sendingdate desc, s.schid desc
$$;

create function usp_getbulletinmasterdetailsbybulletinid(p_bulletinid int)
returns table (schid int, bulletinid int, bulletin_title varchar, schdulebulletinsubject varchar, receiveremailid text,
    sendingdate timestamp, scheduledate timestamp, sentflag int, iscancelled boolean) language sql as $$
    select * from bulletin_campaigns(p_bulletinid, false)
$$;

create function usp_getbusinessbulletinmasterdetailsbybusinessbulletinid(p_bulletinid int)
returns table (schid int, bulletinid int, bulletin_title varchar, schdulebulletinsubject varchar, receiveremailid text,
    sendingdate timestamp, scheduledate timestamp, sentflag int, iscancelled boolean) language sql as $$
    select * from bulletin_campaigns(p_bulletinid, true)
$$;

-- The user's campaigns of the bulletin @SchID on the day of @Date that are not cancelled.
create function usp_getbulletincountfordayanduserid(p_userid int, p_date timestamp, p_schid int)
returns bigint language sql as $$
    select count(*) from bulletin_schedules
    where senderuserid = p_userid and bulletinid = p_schid and sendingdate::date = p_date::date and not iscancelled
$$;

-- The campaign with its bulletin's content.
create function usp_getbulletindetailsbyschid(p_schid int)
returns table (schid int, bulletinid int, senderprofileid int, senderuserid int, schdulebulletinsubject varchar,
    receiveremailid text, sendingdate timestamp, scheduledate timestamp, sentflag int, istoday boolean, group_id varchar,
    contactuschecked boolean, sharebulletin varchar, verticalid int, storelinkschecked boolean, iscancelled boolean,
    bulletin_title varchar, bulletin_html text, printerhtml text, listdescription text, iscontactus boolean)
language sql as $$
    select s.schid, s.bulletinid, s.senderprofileid, s.senderuserid, s.schdulebulletinsubject, s.receiveremailid,
        s.sendingdate, s.scheduledate, s.sentflag, s.istoday, s.group_id, s.contactuschecked, s.sharebulletin, s.verticalid,
        s.storelinkschecked, s.iscancelled, b.bulletin_title, b.bulletin_html, b.printerhtml, b.listdescription, b.iscontactus
    from bulletin_schedules s left join bulletins b on b.bulletin_id = s.bulletinid
    where s.schid = p_schid
$$;

-- Opts the address out of the user's campaign @SchHisID: 1 when recorded, 0 where the user has no such
-- campaign or the address is opted out of it already.
create function usp_unsubscribebulletinemail(p_userid int, p_schhisid int, p_useremail varchar)
returns table (unsubscribed int) language plpgsql as $$
begin
    if not exists (select 1 from bulletin_schedules s where s.schid = p_schhisid and s.senderuserid = p_userid)
       or exists (select 1 from email_optouts o where o.userid = p_userid and o.schhisid = p_schhisid
                  and o.emailtype = 'Bulletin' and lower(o.useremail) = lower(p_useremail)) then
        return query select 0;
        return;
    end if;
    insert into email_optouts (userid, useremail, schhisid, emailtype) values (p_userid, p_useremail, p_schhisid, 'Bulletin');
    return query select 1;
end
$$;

-- The profile's campaigns that were sent, with their bulletins' titles.
create function usp_getsentbusinessbulletins(p_profileid int)
returns table (schid int, bulletinid int, bulletin_title varchar, schdulebulletinsubject varchar, receiveremailid text,
    sendingdate timestamp, scheduledate timestamp, sentflag int) language sql as $$
    select s.schid, s.bulletinid, b.bulletin_title, s.schdulebulletinsubject, s.receiveremailid, s.sendingdate,
        s.scheduledate, s.sentflag
    from bulletin_schedules s left join bulletins b on b.bulletin_id = s.bulletinid
    where s.senderprofileid = p_profileid and s.sentflag = 1 and not s.iscancelled
    order by s.sendingdate desc, s.schid desc
$$;

-- Sets the profile's bulletin's active status to @Status (@ID: the acting user).
create function usp_updatebusinessbulletinstatus(p_bulletinid int, p_status boolean, p_profileid int, p_id int)
returns void language sql as $$
    update bulletins set status = p_status, modified_user = p_id, modifieddate = now()
    where bulletin_id = p_bulletinid and profile_id = p_profileid
$$;

create function usp_getbusinessbulletinwithbulletinid(p_bulletin_id int)
returns setof bulletins language sql as $$
    select * from bulletins where bulletin_id = p_bulletin_id
$$;

-- Two row sets: the campaigns' counts and their opt-outs' count, of the bulletin (@flag 0) or of the profile's bulletins (@flag 1).
create function usp_getbulletinscount(p_updateid int, p_flag int, p_profileid int)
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
        from bulletin_schedules s
        where case when p_flag = 1 then s.senderprofileid = p_profileid else s.bulletinid = p_updateid end;
    return next v_counts;
    open v_optouts for
        select count(*) as optoutcount
        from email_optouts o join bulletin_schedules s on s.schid = o.schhisid and o.emailtype = 'Bulletin'
        where case when p_flag = 1 then s.senderprofileid = p_profileid else s.bulletinid = p_updateid end;
    return next v_optouts;
end
$$;

-- The opt-outs of the bulletin's campaigns (single) and of all its owner's emails (global).
create function usp_getoptoutcountforbulletins(p_updateid int)
returns table (singlecount int, globalcount int) language sql as $$
    select (select count(*) from email_optouts o join bulletin_schedules s on s.schid = o.schhisid
            where o.emailtype = 'Bulletin' and s.bulletinid = p_updateid)::int,
           (select count(*) from email_optouts o join bulletins b on b.user_id = o.userid
            where b.bulletin_id = p_updateid and o.schhisid is null)::int
$$;

-- The agencies of the kinds of callers, the profile's own and the shared ones.
create function usp_getcallertypeagencybyprofileid(p_profileid int)
returns setof caller_agencies language sql as $$
    select * from caller_agencies where profileid = p_profileid or profileid is null order by callertype, agencyid
$$;

-- The profile's and the shared regions of the kind @Type (null: of any kind).
create function usp_getallregions(p_profileid int, p_type varchar default null)
returns setof regions language sql as $$
    select * from regions
    where (profileid = p_profileid or profileid is null) and (p_type is null or type = p_type)
    order by region_name
$$;

create function usp_officersbyregionname(p_region_name varchar)
returns setof officers language sql as $$
    select * from officers where region_name = p_region_name order by officername
$$;

create function usp_m_getbulletincategoriesbyverticalname(p_vertical varchar)
returns setof bulletin_categories language sql as $$
    select * from bulletin_categories where vertical_name = p_vertical order by orderno, categoryname
$$;

-- The profile's bulletins made on the days from @fromDate to @toDate (dates as yyyy-mm-dd text).
create function usp_getbulletindetailsbydates(p_fromdate varchar, p_todate varchar, p_profileid int)
returns setof bulletins language sql as $$
    select * from bulletins
    where profile_id = p_profileid and createddate >= p_fromdate::date and createddate < p_todate::date + 1
    order by createddate, bulletin_id
$$;

create function usp_insertcrisislogdownloads(p_start_date timestamp, p_end_date timestamp, p_isactive boolean, p_userid int)
returns table (id int) language sql as $$
    insert into crisis_log_downloads (userid, start_date, end_date, isactive)
    values (p_userid, p_start_date, p_end_date, p_isactive)
    returning id
$$;

create function usp_getcrisislogdownloads(p_userid int)
returns setof crisis_log_downloads language sql as $$
    select * from crisis_log_downloads where userid = p_userid order by createddate desc, id desc
$$;

-- The profile's and the shared kinds of officers of the kind of department.
create function usp_getofficertype(p_pid int, p_departmenttype varchar default null)
returns setof officer_types language sql as $$
    select * from officer_types
    where (profileid = p_pid or profileid is null) and departmenttype = p_departmenttype
    order by orderno, officertype
$$;

-- The profile's crime bulletins (of a category naming crime), published (@Status) or not, of the days from
-- @FromDate to @ToDate (by their publish date, else their making).
create function usp_getcrimedetailsreportsbydates(p_fromdate timestamp, p_todate timestamp, p_pid int, p_status boolean)
returns setof bulletins language sql as $$
    select * from bulletins
    where profile_id = p_pid and category ilike '%crime%' and ispublished = p_status
      and coalesce(publish_date, createddate) >= p_fromdate::date
      and coalesce(publish_date, createddate) < p_todate::date + 1
    order by coalesce(publish_date, createddate), bulletin_id
$$;

-- The blank template of the profile's vertical (every vertical's where its user has none), with the
-- profile's details for its heading. @PID is text, and must be a number.
create function usp_getbulletinblanktemplatedetails(p_pid varchar)
returns table (template_bid int, vertical_name varchar, bulletin_title varchar, bulletin_html text, bulletin_xml text,
    profileid int, profilename varchar, address1 varchar, city varchar, state varchar, zipcode varchar, phone1 varchar,
    email varchar, logopath varchar) language sql as $$
    select t.template_bid, t.vertical_name, t.bulletin_title, t.bulletin_html, t.bulletin_xml, p.profileid, p.profilename,
        p.address1, p.city, p.state, p.zipcode, p.phone1, p.email, p.logopath
    from business_profiles p
    left join users u on u.userid = p.userid
    join bulletin_templates t on t.isblank and t.vertical_name = coalesce(u.vertical, t.vertical_name)
    where p.profileid = p_pid::int
    order by t.template_bid
$$;

-- The profile's bulletins and business updates made for the desktop (IsDesktopPOC), the latest change first.
create function usp_getpoc_modulecontenthistory(p_pid int)
returns table (contentid int, contenttitle varchar, contenttype varchar, ispublished boolean, createddate timestamp,
    modifieddate timestamp) language sql as $$
    select * from (
        select b.bulletin_id as contentid, b.bulletin_title::varchar as contenttitle, 'Bulletin'::varchar as contenttype,
            b.ispublished, b.createddate, b.modifieddate
        from bulletins b where b.profile_id = p_pid and b.isdesktoppoc
        union all
        select u.updateid, u.updatetitle::varchar, 'Update'::varchar, u.ispublished, u.createddate, u.modifieddate
        from business_updates u where u.profileid = p_pid and u.isdesktoppoc) h
    order by coalesce(h.modifieddate, h.createddate) desc, h.contentid desc
$$;

-- The categories of the user's favourite templates, with how many are in each.
create function usp_getfavoritecategories(p_userid int)
returns table (categoryid int, categoryname varchar, favoritecount int) language sql as $$
    select t.categoryid, t.categoryname, count(*)::int from bulletin_user_templates(p_userid) t where t.isfavorite
    group by t.categoryid, t.categoryname order by t.categoryname
$$;

-- Two row sets: the categories, and their templates (@kind 'all', 'favorite' or 'available': not favourites),
-- of the user's vertical (of every vertical where the user has none).
create function bulletin_template_sets(p_userid int, p_kind text)
returns setof refcursor language plpgsql as $$
declare
    v_categories refcursor;
    v_templates refcursor;
begin
    open v_categories for
        select distinct t.categoryid, t.categoryname, t.vertical_name from bulletin_user_templates(p_userid) t
        where t.vertical_name = coalesce((select u.vertical from users u where u.userid = p_userid), t.vertical_name)
          and (p_kind = 'all' or t.isfavorite = (p_kind = 'favorite'))
        order by t.vertical_name, t.categoryname;
    return next v_categories;
    open v_templates for
        select * from bulletin_user_templates(p_userid) t
        where t.vertical_name = coalesce((select u.vertical from users u where u.userid = p_userid), t.vertical_name)
          and (p_kind = 'all' or t.isfavorite = (p_kind = 'favorite'));
    return next v_templates;
end
$$;

create function usp_getavailablefavorites(p_userid int)
returns setof refcursor language sql as $$
    select bulletin_template_sets(p_userid, 'available')
$$;

create function usp_getremovefavoriteslist(p_userid int)
returns setof refcursor language sql as $$
    select bulletin_template_sets(p_userid, 'favorite')
$$;

create function usp_getallcategorytemplates(p_userid int)
returns setof refcursor language sql as $$
    select bulletin_template_sets(p_userid, 'all')
$$;

-- Makes the template a favourite of the user; returns the favourite's id (the one there is where it is one already).
create function usp_addfavourite(p_profileid int, p_userid int, p_templateid int, p_modifieduser int,
    p_moduletype varchar default null)
returns table (favoriteid int) language plpgsql as $$
begin
    return query select f.favoriteid from favorite_templates f where f.userid = p_userid and f.templateid = p_templateid
        order by f.favoriteid limit 1;
    if not found then
        return query insert into favorite_templates (profileid, userid, templateid, moduletype, modifieduser)
            values (p_profileid, p_userid, p_templateid, p_moduletype, p_modifieduser)
            returning favorite_templates.favoriteid;
    end if;
end
$$;

-- The user's favourite templates of the category (0: of every category).
create function usp_getfavoritebulletins(p_userid int, p_categoryid int)
returns table (template_bid int, categoryid int, categoryname varchar, vertical_name varchar, bulletin_title varchar,
    bulletin_html text, bulletin_xml text, thumbnail varchar, orderno int, isfavorite boolean, favoriteid int)
language sql as $$
    select * from bulletin_user_templates(p_userid) t
    where t.isfavorite and (p_categoryid = 0 or t.categoryid = p_categoryid)
$$;

-- Removes the favourite @TemplateID (a favourite's id, as the favourites' lists give it).
create function usp_removefavoritetemplate(p_templateid int)
returns void language sql as $$
    delete from favorite_templates where favoriteid = p_templateid
$$;
