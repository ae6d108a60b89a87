-- Procedures of src/CalendarAddOnDAL.cs.

-- Inserts the event (@CalendarId 0) or updates it; returns its id (no row for an unknown id).
create function usp_insertcalendaraddondetails(p_calendarid int, p_profileid int, p_userid int, p_eventtitle varchar,
    p_eventstartdate timestamp, p_eventenddate timestamp, p_ispublished boolean, p_createduser int,
    p_iscall boolean, p_iscontactus boolean, p_isphotocapture boolean, p_isrepeat boolean, p_usermoduleid int,
    p_publishedby int, p_publishdate timestamp, p_exdate timestamp, p_parentcalendarid int,
    p_eventdesc text default null, p_edithtml text default null, p_listdescription text default null)
returns table (calendarid int) language plpgsql as $$
begin
    if coalesce(p_calendarid, 0) <= 0 then
        return query
        insert into calendars (profileid, userid, usermoduleid, eventtitle, eventdesc, eventstartdate, eventenddate,
            ispublished, publishedby, publishdate, edithtml, listdescription, exdate, iscall, iscontactus,
            isphotocapture, isrepeat, parentcalendarid, createduser)
        values (p_profileid, p_userid, p_usermoduleid, p_eventtitle, p_eventdesc, p_eventstartdate, p_eventenddate,
            p_ispublished, p_publishedby, p_publishdate, p_edithtml, p_listdescription, p_exdate, p_iscall, p_iscontactus,
            p_isphotocapture, p_isrepeat, p_parentcalendarid, p_createduser)
        returning calendars.calendarid;
    else
        return query
        update calendars c
        set profileid = p_profileid, userid = p_userid, usermoduleid = p_usermoduleid, eventtitle = p_eventtitle,
            eventdesc = p_eventdesc, eventstartdate = p_eventstartdate, eventenddate = p_eventenddate,
            ispublished = p_ispublished, publishedby = p_publishedby, publishdate = p_publishdate, edithtml = p_edithtml,
            listdescription = p_listdescription, exdate = p_exdate, iscall = p_iscall, iscontactus = p_iscontactus,
            isphotocapture = p_isphotocapture, isrepeat = p_isrepeat, parentcalendarid = p_parentcalendarid,
            modifieduserid = p_createduser, modifieddate = now()
        where c.calendarid = p_calendarid
        returning c.calendarid;
    end if;
end
$$;

create function usp_getcalendaraddondetails(p_calendarid int)
returns setof calendars language sql as $$
    select * from calendars where calendarid = p_calendarid
$$;

create function usp_updateshowrepeatbyaddon(p_calendarid int, p_flag boolean)
returns void language sql as $$
    update calendars set showrepeat = p_flag, modifieddate = now() where calendarid = p_calendarid
$$;

-- The starts of a series' occurrences after its first (p_start): p_kind day, week, month or year, every
-- p_everyx of them, until p_occurancex occurrences (the first counted) or the day p_untildate.
-- Weekly: on the days of p_repeaton (day numbers, 0 Sunday, comma-separated). Monthly and yearly:
-- p_repeatby 0 on the same day of the month, 1 on the same weekday of the same week of the month.
create function calendar_repeat_starts(p_kind text, p_start timestamp, p_everyx int, p_untildate timestamp,
    p_occurancex int, p_repeaton varchar default null, p_repeatby int default 0)
returns setof timestamp language plpgsql as $$
declare
    v_every int := greatest(coalesce(p_everyx, 1), 1);
    v_days int[] := array(select trim(d)::int from unnest(string_to_array(p_repeaton, ',')) d where trim(d) <> '');
    v_week int := (extract(day from p_start)::int - 1) / 7;
    v_count int := 1;
    v_step int := 0;
    v_month timestamp;
    v_at timestamp;
begin
    if cardinality(v_days) = 0 then v_days := array[extract(dow from p_start)::int]; end if;
    while v_step < 5000 loop
        v_step := v_step + 1;
        v_at := null;
        if p_kind = 'day' then
            v_at := p_start + make_interval(days => v_step * v_every);
        elsif p_kind = 'week' then
            v_at := p_start + make_interval(days => v_step);
            if not (extract(dow from v_at)::int = any (v_days))
               or ((v_at::date - extract(dow from v_at)::int) - (p_start::date - extract(dow from p_start)::int)) / 7 % v_every <> 0 then
                v_at := null;
            end if;
        else
            v_month := p_start + make_interval(months => v_step * v_every * case when p_kind = 'year' then 12 else 1 end);
            v_at := v_month;
            if p_repeatby = 1 then
                v_month := date_trunc('month', v_month) + (p_start - date_trunc('day', p_start));
                v_at := v_month + make_interval(days => (extract(dow from p_start)::int - extract(dow from v_month)::int + 7) % 7 + 7 * v_week);
                if date_trunc('month', v_at) <> date_trunc('month', v_month) then v_at := null; end if;
            end if;
        end if;
        if v_at is not null then
            exit when (p_occurancex is not null and v_count >= p_occurancex)
                   or (p_untildate is not null and v_at::date > p_untildate::date)
                   or (p_occurancex is null and p_untildate is null);
            v_count := v_count + 1;
            return next v_at;
        end if;
    end loop;
end
$$;

-- Adds the occurrences of the series of p_parentcalendarid as copies of that event, each as long as the first.
create function calendar_insert_repeats(p_kind text, p_parentcalendarid int, p_repeattype varchar, p_startdate timestamp,
    p_enddate timestamp, p_everyx int, p_untildate timestamp, p_occurancex int, p_repeaton varchar, p_repeatby int, p_cuserid int)
returns void language sql as $$
    update calendars set isrepeat = true where calendarid = p_parentcalendarid and not isrepeat;
    insert into calendars (profileid, userid, usermoduleid, eventtitle, eventdesc, eventstartdate, eventenddate,
        ispublished, publishedby, publishdate, edithtml, listdescription, exdate, iscall, iscontactus, isphotocapture,
        isrepeat, showrepeat, parentcalendarid, location, type, createduser)
    select c.profileid, c.userid, c.usermoduleid, c.eventtitle, c.eventdesc, s, s + (p_enddate - p_startdate),
        c.ispublished, c.publishedby, c.publishdate, c.edithtml, c.listdescription, c.exdate, c.iscall, c.iscontactus,
        c.isphotocapture, true, c.showrepeat, c.calendarid, c.location, c.type, p_cuserid
    from calendars c,
        calendar_repeat_starts(p_kind, p_startdate, p_everyx,
            case when p_repeattype = '1' then null else p_untildate end,
            case when p_repeattype = '1' then p_occurancex end, p_repeaton, p_repeatby) s
    where c.calendarid = p_parentcalendarid
$$;

create function usp_insertdailyeventsforcalendar(p_parentcalendarid int, p_repeattype varchar, p_startdate timestamp,
    p_enddate timestamp, p_everyx int, p_cuserid int, p_untildate timestamp default null, p_occurancex int default null)
returns void language sql as $$
    select calendar_insert_repeats('day', p_parentcalendarid, p_repeattype, p_startdate, p_enddate, p_everyx,
        p_untildate, p_occurancex, null, 0, p_cuserid)
$$;

create function usp_insertweeklyeventsforcalendar(p_parentcalendarid int, p_repeattype varchar, p_startdate timestamp,
    p_enddate timestamp, p_everyx int, p_cuserid int, p_untildate timestamp default null, p_occurancex int default null,
    p_repeaton varchar default null)
returns void language sql as $$
    select calendar_insert_repeats('week', p_parentcalendarid, p_repeattype, p_startdate, p_enddate, p_everyx,
        p_untildate, p_occurancex, p_repeaton, 0, p_cuserid)
$$;

create function usp_insertmonthlyeventsforcalendar(p_parentcalendarid int, p_repeattype varchar, p_startdate timestamp,
    p_enddate timestamp, p_everyx int, p_repeatby int, p_cuserid int, p_untildate timestamp default null,
    p_occurancex int default null)
returns void language sql as $$
    select calendar_insert_repeats('month', p_parentcalendarid, p_repeattype, p_startdate, p_enddate, p_everyx,
        p_untildate, p_occurancex, null, p_repeatby, p_cuserid)
$$;

create function usp_insertyearlyeventsforcalendar(p_parentcalendarid int, p_repeattype varchar, p_startdate timestamp,
    p_enddate timestamp, p_everyx int, p_repeatby int, p_cuserid int, p_untildate timestamp default null,
    p_occurancex int default null)
returns void language sql as $$
    select calendar_insert_repeats('year', p_parentcalendarid, p_repeattype, p_startdate, p_enddate, p_everyx,
        p_untildate, p_occurancex, null, p_repeatby, p_cuserid)
$$;

-- Gives the series of p_parentcalendarid (it and its occurrences) the length @EndDate - @StartDate:
-- @AddFlag 1 moves each event as far as the parent moves from its stored start to @StartDate;
-- otherwise each event keeps its day and takes @StartDate's time of day.
create function usp_updatecalendarfollowingevents(p_parentcalendarid int, p_addflag int, p_startdate timestamp,
    p_enddate timestamp, p_cuserid int)
returns void language sql as $$
    update calendars c
    set eventstartdate = n.s, eventenddate = n.s + (p_enddate - p_startdate), modifieduserid = p_cuserid, modifieddate = now()
    from (select e.calendarid,
                 case when p_addflag = 1 then e.eventstartdate + (p_startdate - p.eventstartdate)
                      else e.eventstartdate::date + p_startdate::time end as s
          from calendars e join calendars p on p.calendarid = p_parentcalendarid
          where e.calendarid = p_parentcalendarid or e.parentcalendarid = p_parentcalendarid) n
    where c.calendarid = n.calendarid
$$;

-- The first occurrence after a series' parent becomes the parent of the rest.
create function calendar_promote_next(p_calendarid int, p_cuserid int)
returns void language plpgsql as $$
declare
    v_next int;
begin
    select c.calendarid into v_next from calendars c where c.parentcalendarid = p_calendarid
    order by c.eventstartdate, c.calendarid limit 1;
    if v_next is not null then
        update calendars set parentcalendarid = v_next, modifieduserid = p_cuserid, modifieddate = now()
        where parentcalendarid = p_calendarid and calendarid <> v_next;
        update calendars set parentcalendarid = null, modifieduserid = p_cuserid, modifieddate = now()
        where calendarid = v_next;
    end if;
end
$$;

-- Of the user's event: @DeleteType 0 deletes it alone, 1 it and the later events of its series, 2 its whole series.
create function usp_deleterepeatforcalendar(p_calendarid int, p_userid int, p_deletetype int, p_cuserid int)
returns void language plpgsql as $$
declare
    v_parent int;
    v_start timestamp;
begin
    select coalesce(c.parentcalendarid, c.calendarid), c.eventstartdate into v_parent, v_start
    from calendars c where c.calendarid = p_calendarid and c.userid = p_userid;
    if v_parent is null then return; end if;
    if p_deletetype = 2 then
        delete from calendars where calendarid = v_parent or parentcalendarid = v_parent;
    elsif p_deletetype = 1 then
        delete from calendars where (calendarid = v_parent or parentcalendarid = v_parent) and eventstartdate >= v_start;
    else
        if v_parent = p_calendarid then perform calendar_promote_next(p_calendarid, p_cuserid); end if;
        delete from calendars where calendarid = p_calendarid;
    end if;
end
$$;

-- @ButtonType 'Following' (this and following events): the event becomes the parent of the later events of
-- its series. Otherwise (this event only) it leaves its series; a parent (@IsParent) hands the series on.
create function usp_changeparentcalendar(p_calendarid int, p_isparent boolean, p_cuserid int, p_buttontype varchar default null)
returns void language plpgsql as $$
declare
    v_parent int;
    v_start timestamp;
begin
    select coalesce(c.parentcalendarid, c.calendarid), c.eventstartdate into v_parent, v_start
    from calendars c where c.calendarid = p_calendarid;
    if lower(coalesce(p_buttontype, '')) = 'following' then
        if not p_isparent then
            update calendars set parentcalendarid = p_calendarid, modifieduserid = p_cuserid, modifieddate = now()
            where parentcalendarid = v_parent and eventstartdate > v_start;
            update calendars set parentcalendarid = null, modifieduserid = p_cuserid, modifieddate = now()
            where calendarid = p_calendarid;
        end if;
    else
        if p_isparent then perform calendar_promote_next(p_calendarid, p_cuserid); end if;
        update calendars set parentcalendarid = null, isrepeat = false, modifieduserid = p_cuserid, modifieddate = now()
        where calendarid = p_calendarid;
    end if;
end
$$;

-- The event's occurrences take its content.
create function usp_updatecontentforcalfollowing(p_calendarid int)
returns void language sql as $$
    update calendars c
    set eventtitle = p.eventtitle, eventdesc = p.eventdesc, edithtml = p.edithtml, listdescription = p.listdescription,
        exdate = p.exdate, iscall = p.iscall, iscontactus = p.iscontactus, isphotocapture = p.isphotocapture,
        location = p.location, modifieddate = now()
    from calendars p
    where p.calendarid = p_calendarid and c.parentcalendarid = p_calendarid
$$;

create function usp_getallcalendarsbyprofileid(p_profileid int, p_calendaraddonid int)
returns setof calendars language sql as $$
    select * from calendars where profileid = p_profileid and usermoduleid = p_calendaraddonid
    order by eventstartdate, calendarid
$$;

-- Inserts (@CalendarID 0) or updates an event brought from a Google calendar; returns its id.
create function usp_insertgmaileventdetailsinmanagelist(p_calendarid int, p_profileid int, p_userid int, p_eventtitle varchar,
    p_eventstartdate timestamp, p_eventenddate timestamp, p_ispublished boolean, p_createduser int, p_calendaraddonid int,
    p_publishedby int, p_publishdate timestamp, p_eventdesc text default null, p_edithtml text default null,
    p_location varchar default null, p_type varchar default null,
    p_googlecalendarid varchar default null, p_googlecalendarname varchar default null)
returns table (calendarid int) language plpgsql as $$
begin
    if coalesce(p_calendarid, 0) <= 0 then
        return query
        insert into calendars (profileid, userid, usermoduleid, eventtitle, eventdesc, eventstartdate, eventenddate,
            ispublished, publishedby, publishdate, edithtml, location, type, googlecalendarid, googlecalendarname, createduser)
        values (p_profileid, p_userid, p_calendaraddonid, p_eventtitle, p_eventdesc, p_eventstartdate, p_eventenddate,
            p_ispublished, p_publishedby, p_publishdate, p_edithtml, p_location, p_type, p_googlecalendarid,
            p_googlecalendarname, p_createduser)
        returning calendars.calendarid;
    else
        return query
        update calendars c
        set profileid = p_profileid, userid = p_userid, usermoduleid = p_calendaraddonid, eventtitle = p_eventtitle,
            eventdesc = p_eventdesc, eventstartdate = p_eventstartdate, eventenddate = p_eventenddate,
            ispublished = p_ispublished, publishedby = p_publishedby, publishdate = p_publishdate, edithtml = p_edithtml,
            location = p_location, type = p_type, googlecalendarid = p_googlecalendarid,
            googlecalendarname = p_googlecalendarname, modifieduserid = p_createduser, modifieddate = now()
        where c.calendarid = p_calendarid
        returning c.calendarid;
    end if;
end
$$;

-- The event's campaigns that are not cancelled.
create function usp_getcalendarcampaigncount(p_calendarid int)
returns bigint language sql as $$
    select count(*) from calendar_schedules where calendarid = p_calendarid and not iscancelled
$$;

-- The event's campaigns still to be sent.
create function usp_getscheduleditemsbycalendarid(p_calendarid int)
returns setof calendar_schedules language sql as $$
    select * from calendar_schedules where calendarid = p_calendarid and sentflag = 0 and not iscancelled
    order by sendingdate, schid
$$;

-- The published events that have not expired.
create function usp_getallcalendarsbypreview(p_profileid int, p_calendaraddonid int)
returns setof calendars language sql as $$
    select * from calendars
    where profileid = p_profileid and usermoduleid = p_calendaraddonid and ispublished
      and (exdate is null or exdate >= current_date)
    order by eventstartdate, calendarid
$$;

-- The published events that have not expired, of today to three months on.
create function usp_getall3montthscalendarsbypreview(p_profileid int, p_calendaraddonid int)
returns setof calendars language sql as $$
    select * from calendars
    where profileid = p_profileid and usermoduleid = p_calendaraddonid and ispublished
      and (exdate is null or exdate >= current_date)
      and coalesce(eventenddate, eventstartdate) >= current_date and eventstartdate < current_date + interval '3 months'
    order by eventstartdate, calendarid
$$;

-- The published events that have not expired, of the month of @SelectedDate.
create function usp_getallcalendarsbyselectedmonth(p_profileid int, p_selecteddate date, p_calendaraddonid int)
returns setof calendars language sql as $$
    select * from calendars
    where profileid = p_profileid and usermoduleid = p_calendaraddonid and ispublished
      and (exdate is null or exdate >= current_date)
      and coalesce(eventenddate, eventstartdate) >= date_trunc('month', p_selecteddate)
      and eventstartdate < date_trunc('month', p_selecteddate) + interval '1 month'
    order by eventstartdate, calendarid
$$;

-- Publishes or unpublishes the user's event; @Flag true its occurrences too.
create function usp_updatecalendarpublish(p_flag boolean, p_userid int, p_modifieduserid int, p_calendarid int,
    p_ispublished boolean, p_publishdate timestamp)
returns void language sql as $$
    update calendars
    set ispublished = p_ispublished, publishdate = p_publishdate, publishedby = p_modifieduserid,
        modifieduserid = p_modifieduserid, modifieddate = now()
    where userid = p_userid and (calendarid = p_calendarid or (p_flag and parentcalendarid = p_calendarid))
$$;

create function usp_deletecalendarbyid(p_calendarid int)
returns void language sql as $$
    delete from calendars where calendarid = p_calendarid
$$;

-- The last sending date of the user's campaigns that are not cancelled (null where none).
create function usp_getcalendarmaxscheduleddate(p_userid int)
returns timestamp language sql as $$
    select max(sendingdate) from calendar_schedules where senderuserid = p_userid and not iscancelled
$$;

-- The user's campaigns still to be sent.
create function usp_checkforcalendarschedule(p_userid int)
returns bigint language sql as $$
    select count(*) from calendar_schedules where senderuserid = p_userid and sentflag = 0 and not iscancelled
$$;

-- All the event's campaigns, the latest sending first.
create function usp_getcalendarcampaignbydates(p_calendarid int)
returns setof calendar_schedules language sql as $$
    select * from calendar_schedules where calendarid = p_calendarid order by sendingdate desc, schid desc
$$;

-- The user's campaigns of the event @SchId on the day of @Date that are not cancelled.
create function usp_getcalendarcountforsendingdate(p_userid int, p_date timestamp, p_schid int)
returns bigint language sql as $$
    select count(*) from calendar_schedules
    where senderuserid = p_userid and calendarid = p_schid and sendingdate::date = p_date::date and not iscancelled
$$;

create function usp_cancelcalendarcampaign(p_schhisid int)
returns void language sql as $$
    update calendar_schedules set iscancelled = true where schid = p_schhisid and not iscancelled
$$;

-- The profile's campaigns that were sent, with their events' titles.
create function usp_getsendcalendarsbyprofileid(p_profile_id int)
returns table (schid int, calendarid int, eventtitle varchar, schdulesubject varchar, receiveremailid text,
    sendingdate timestamp, scheduledate timestamp, sentflag int) language sql as $$
    select s.schid, s.calendarid, c.eventtitle, s.schdulesubject, s.receiveremailid, s.sendingdate, s.scheduledate, s.sentflag
    from calendar_schedules s left join calendars c on c.calendarid = s.calendarid
    where s.senderprofileid = p_profile_id and s.sentflag = 1 and not s.iscancelled
    order by s.sendingdate desc, s.schid desc
$$;

-- Two row sets: the campaigns' counts and their opt-outs' count, of the event (@flag 0) or of the profile's events (@flag 1).
create function usp_getcalendarreportcounts(p_calendarid int, p_flag int, p_profileid int)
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
        from calendar_schedules s
        where case when p_flag = 1 then s.senderprofileid = p_profileid else s.calendarid = p_calendarid end;
    return next v_counts;
    open v_optouts for
        select count(*) as optoutcount
        from email_optouts o join calendar_schedules s on s.schid = o.schhisid and o.emailtype = 'Calendar'
        where case when p_flag = 1 then s.senderprofileid = p_profileid else s.calendarid = p_calendarid end;
    return next v_optouts;
end
$$;

-- The opt-outs of the event's campaigns (single) and of all its owner's emails (global).
create function usp_getoptoutcountforcalendarid(p_calendarid int)
returns table (singlecount int, globalcount int) language sql as $$
    select (select count(*) from email_optouts o join calendar_schedules s on s.schid = o.schhisid
            where o.emailtype = 'Calendar' and s.calendarid = p_calendarid)::int,
           (select count(*) from email_optouts o join calendars c on c.userid = o.userid
            where c.calendarid = p_calendarid and o.schhisid is null)::int
$$;

-- The addresses the user's campaigns of the add-on's events send to on the day of @SendingDate.
create function usp_checkemailscountonsendingdateforcalendar(p_sendingdate timestamp, p_userid int, p_calendaraddonid int)
returns bigint language sql as $$
    select count(*)
    from calendar_schedules s join calendars c on c.calendarid = s.calendarid,
         regexp_split_to_table(coalesce(s.receiveremailid, ''), '[,;[:space:]]+') e
    where s.senderuserid = p_userid and c.usermoduleid = p_calendaraddonid and s.sendingdate::date = p_sendingdate::date
      and not s.iscancelled and e <> ''
$$;

-- The user's campaigns of the add-on's events still to be sent.
create function usp_getscheduledcalendarcount(p_userid int, p_calendaraddonid int)
returns bigint language sql as $$
    select count(*) from calendar_schedules s join calendars c on c.calendarid = s.calendarid
    where s.senderuserid = p_userid and c.usermoduleid = p_calendaraddonid and s.sentflag = 0 and not s.iscancelled
$$;

-- Inserts a campaign of the event (@ID 0) or updates the campaign @ID; returns its id.
create function usp_insertcalendarscheduledetails(p_calendarid int, p_senderprofileid int, p_senderuserid int,
    p_sendingdate timestamp, p_scheduledate timestamp, p_sentflag int, p_istoday boolean, p_contactuschecked boolean,
    p_id int, p_verticalid int, p_storelinkschecked boolean, p_schdulesubject varchar default null,
    p_receiveremailid text default null, p_group_id varchar default null, p_sharecalendar varchar default null)
returns table (schid int) language plpgsql as $$
begin
    if coalesce(p_id, 0) <= 0 then
        return query
        insert into calendar_schedules (calendarid, senderprofileid, senderuserid, schdulesubject, receiveremailid,
            sendingdate, scheduledate, sentflag, istoday, group_id, contactuschecked, sharecalendar, verticalid, storelinkschecked)
        values (p_calendarid, p_senderprofileid, p_senderuserid, p_schdulesubject, p_receiveremailid, p_sendingdate,
            p_scheduledate, p_sentflag, p_istoday, p_group_id, p_contactuschecked, p_sharecalendar, p_verticalid, p_storelinkschecked)
        returning calendar_schedules.schid;
    else
        return query
        update calendar_schedules s
        set calendarid = p_calendarid, senderprofileid = p_senderprofileid, senderuserid = p_senderuserid,
            schdulesubject = p_schdulesubject, receiveremailid = p_receiveremailid, sendingdate = p_sendingdate,
            scheduledate = p_scheduledate, sentflag = p_sentflag, istoday = p_istoday, group_id = p_group_id,
            contactuschecked = p_contactuschecked, sharecalendar = p_sharecalendar, verticalid = p_verticalid,
            storelinkschecked = p_storelinkschecked
        where s.schid = p_id
        returning s.schid;
    end if;
end
$$;

-- The campaign with its event's details.
create function usp_getcalendardetailsbyschid(p_schid int)
returns table (schid int, calendarid int, senderprofileid int, senderuserid int, schdulesubject varchar,
    receiveremailid text, sendingdate timestamp, scheduledate timestamp, sentflag int, istoday boolean, group_id varchar,
    contactuschecked boolean, sharecalendar varchar, verticalid int, storelinkschecked boolean, iscancelled boolean,
    eventtitle varchar, eventdesc text, eventstartdate timestamp, eventenddate timestamp, edithtml text,
    listdescription text, location varchar) language sql as $$
    select s.schid, s.calendarid, s.senderprofileid, s.senderuserid, s.schdulesubject, s.receiveremailid, s.sendingdate,
        s.scheduledate, s.sentflag, s.istoday, s.group_id, s.contactuschecked, s.sharecalendar, s.verticalid,
        s.storelinkschecked, s.iscancelled, c.eventtitle, c.eventdesc, c.eventstartdate, c.eventenddate, c.edithtml,
        c.listdescription, c.location
    from calendar_schedules s left join calendars c on c.calendarid = s.calendarid
    where s.schid = p_schid
$$;

-- Opts the address out of the user's campaign @SchHisID: 1 when recorded, 0 where the user has no such
-- campaign or the address is opted out of it already.
create function usp_unsubscribecalendaremail(p_userid int, p_schhisid int, p_useremail varchar)
returns table (unsubscribed int) language plpgsql as $$
begin
    if not exists (select 1 from calendar_schedules s where s.schid = p_schhisid and s.senderuserid = p_userid)
       or exists (select 1 from email_optouts o where o.userid = p_userid and o.schhisid = p_schhisid
                  and o.emailtype = 'Calendar' and lower(o.useremail) = lower(p_useremail)) then
        return query select 0;
        return;
    end if;
    insert into email_optouts (userid, useremail, schhisid, emailtype) values (p_userid, p_useremail, p_schhisid, 'Calendar');
    return query select 1;
end
$$;
