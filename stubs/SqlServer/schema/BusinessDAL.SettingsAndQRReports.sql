-- Procedures of src/BusinessDAL.SettingsAndQRReports.cs.

-- Saves the page's settings as new (@CustomizeSettingsID 0) or over the profile's row @CustomizeSettingsID; returns its id.
create function usp_insertusercustomizesettings(p_customizesettingsid int, p_profileid int, p_userid int,
    p_usermoduleid int, p_pagetype varchar default null, p_xmlvalue varchar default null)
returns table (customizesettingsid int) language plpgsql as $$
begin
    if coalesce(p_customizesettingsid, 0) = 0 then
        return query insert into user_customize_settings as s (profileid, userid, pagetype, xmlvalue, usermoduleid)
        values (p_profileid, p_userid, p_pagetype, p_xmlvalue, p_usermoduleid)
        returning s.customizesettingsid;
    else
        return query update user_customize_settings s
        set userid = p_userid, pagetype = p_pagetype, xmlvalue = p_xmlvalue, usermoduleid = p_usermoduleid,
            modifieddate = now()
        where s.customizesettingsid = p_customizesettingsid and s.profileid = p_profileid
        returning s.customizesettingsid;
    end if;
end
$$;

-- The calls app users made through the profile's public call buttons, of the read and archive states; newest first.
create function usp_getreadpubliccalls(p_profileid int, p_isread boolean, p_isarchive boolean)
returns setof call_addons_history language sql as $$
    select h.* from call_addons_history h join user_custom_modules m on m.usermoduleid = h.usermoduleid
    where h.profileid = p_profileid and m.buttontype = 'PublicCall' and h.isread = p_isread and h.isarchive = p_isarchive
    order by h.createddate desc, h.calladdonshistoryid desc
$$;

-- The profile's settings of the page, of the button where one is given; the latest first.
create function usp_getusercustomizesettings(p_profileid int, p_pagetype varchar default null,
    p_usermoduleid int default null)
returns setof user_customize_settings language sql as $$
    select * from user_customize_settings
    where profileid = p_profileid and lower(pagetype) = lower(p_pagetype)
      and (p_usermoduleid is null or usermoduleid = p_usermoduleid)
    order by coalesce(modifieddate, createddate) desc, customizesettingsid desc
$$;

create function usp_getqrsavedreports(p_usermoduleid int)
returns setof qr_reports language sql as $$
    select * from qr_reports where usermoduleid = p_usermoduleid order by reportname, reportid
$$;

-- Saves the report as new (@ReportID 0) or over the profile's report @ReportID; returns its id.
create function usp_insert_update_qrreports(p_reportid int, p_profileid int, p_usermoduleid int,
    p_isincludearchive boolean, p_isincludegraph boolean, p_isincludecolumns boolean, p_createduser int,
    p_modifieduser int, p_reportname varchar default null, p_categoryids varchar default null,
    p_frequency varchar default null, p_xmlvalue varchar default null)
returns table (reportid int) language plpgsql as $$
begin
    if coalesce(p_reportid, 0) = 0 then
        return query insert into qr_reports as r (profileid, usermoduleid, reportname, categoryids, frequency,
            isincludearchive, isincludegraph, isincludecolumns, xmlvalue, createduser)
        values (p_profileid, p_usermoduleid, p_reportname, p_categoryids, p_frequency, p_isincludearchive,
            p_isincludegraph, p_isincludecolumns, p_xmlvalue, p_createduser)
        returning r.reportid;
    else
        return query update qr_reports r
        set usermoduleid = p_usermoduleid, reportname = p_reportname, categoryids = p_categoryids,
            frequency = p_frequency, isincludearchive = p_isincludearchive, isincludegraph = p_isincludegraph,
            isincludecolumns = p_isincludecolumns, xmlvalue = p_xmlvalue, modifieduser = p_modifieduser,
            modifieddate = now()
        where r.reportid = p_reportid and r.profileid = p_profileid
        returning r.reportid;
    end if;
end
$$;

create function usp_getqrsavedreportsbyreportid(p_reportid int)
returns setof qr_reports language sql as $$
    select * from qr_reports where reportid = p_reportid
$$;

create function usp_delete_qrreports(p_reportid int)
returns void language sql as $$
    delete from qr_reports where reportid = p_reportid
$$;

-- 1 where another report (not @ReportID) of the button has the name, else 0.
create function usp_checkexistreportname(p_usermoduleid int, p_reportid int, p_reportname varchar default null)
returns table (isexists int) language sql as $$
    select exists (select 1 from qr_reports r where r.usermoduleid = p_usermoduleid and r.reportid <> p_reportid
                   and lower(r.reportname) = lower(p_reportname))::int
$$;
