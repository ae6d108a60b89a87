-- Procedures of src/MobileAppSettings.cs.

create function m_getallcategories()
returns setof categories language sql as $$
    select * from categories where isactive order by categoryname
$$;

-- The businesses of a category (@Catname, in lower case) whose name or description holds the keyword.
create function m_getsearchresult(p_catname varchar, p_keyword varchar)
returns setof business_profiles language sql as $$
    select b.* from business_profiles b
    where b.isactive
      and exists (select 1 from categories c
                  where lower(c.categoryname) = p_catname
                    and position(lower(c.categoryname) in lower(coalesce(b.categories, ''))) > 0)
      and (position(lower(p_keyword) in lower(coalesce(b.profilename, ''))) > 0
           or position(lower(p_keyword) in lower(coalesce(b.description, ''))) > 0)
    order by b.profilename
$$;

create function usp_m_getmobilesettings(p_user_id int)
returns setof mobile_settings language sql as $$
    select * from mobile_settings where user_id = p_user_id order by m_settingid
$$;

-- Inserts the user's setting, or updates it where the user has it already; returns the row's id.
create function usp_m_insert_update_settings(p_m_settingid int, p_m_settingvalue varchar, p_user_id int,
    p_enablemobileapp boolean, p_id int, p_emergency_number varchar default null, p_alternatephone varchar default null)
returns table (id int) language plpgsql as $$
declare
    v_id int;
begin
    select s.id into v_id from mobile_settings s
    where (p_id > 0 and s.id = p_id) or (s.user_id = p_user_id and s.m_settingid = p_m_settingid)
    order by (s.id = p_id) desc limit 1;
    if v_id is null then
        insert into mobile_settings (user_id, m_settingid, m_settingvalue, enablemobileapp, emergency_number, alternatephone)
        values (p_user_id, p_m_settingid, p_m_settingvalue, p_enablemobileapp, p_emergency_number, p_alternatephone)
        returning mobile_settings.id into v_id;
    else
        update mobile_settings s
        set m_settingid = p_m_settingid, m_settingvalue = p_m_settingvalue, enablemobileapp = p_enablemobileapp,
            emergency_number = coalesce(p_emergency_number, s.emergency_number),
            alternatephone = coalesce(p_alternatephone, s.alternatephone), modifieddate = now()
        where s.id = v_id;
    end if;
    return query select v_id;
end
$$;
