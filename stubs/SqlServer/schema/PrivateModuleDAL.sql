-- Procedures of src/PrivateModuleDAL.cs.
-- The people a profile invites to a private app button are private_module_invitees; an invitee's (the
-- "inviter's") invitations, one a device, are private_module_invitations.

-- The invitations to the profile's button, each with its invitee's name and email.
create function usp_getprivatemoduleinviations(p_pid int, p_usermoduleid int)
returns table (invitationid int, inviterid int, pid int, usermoduleid int, buttontype varchar, status varchar,
    deviceid varchar, uniqueid varchar, devicetype varchar, mobilenumber varchar, isactive boolean,
    createddate timestamp, firstname varchar, lastname varchar, emailid varchar) language sql as $$
    select i.invitationid, i.inviterid, i.pid, i.usermoduleid, i.buttontype, i.status, i.deviceid, i.uniqueid,
        i.devicetype, i.mobilenumber, i.isactive, i.createddate, c.firstname, c.lastname, c.emailid
    from private_module_invitations i left join private_module_invitees c on c.contactid = i.inviterid
    where i.pid = p_pid and i.usermoduleid = p_usermoduleid
    order by i.invitationid
$$;

-- @Type 'Active' sets the invitation's (@InvationID, or with 0 every one of @InviterID) isactive to @IsActive;
-- 'Delete' removes them. Returns the number of invitations changed.
create function usp_privatemoduleinvitations_actions(p_type varchar, p_invationid int, p_isactive boolean, p_inviterid int)
returns table (changed int) language plpgsql as $$
declare
    v_count int := 0;
begin
    if lower(p_type) = 'active' then
        update private_module_invitations i set isactive = p_isactive, modifieddate = now()
        where i.invitationid = p_invationid or (p_invationid = 0 and i.inviterid = p_inviterid);
        get diagnostics v_count = row_count;
    elsif lower(p_type) = 'delete' then
        delete from private_module_invitations i
        where i.invitationid = p_invationid or (p_invationid = 0 and i.inviterid = p_inviterid);
        get diagnostics v_count = row_count;
    end if;
    return query select v_count;
end
$$;

-- The profile's invitees to the private button @GroupID (0: to every button).
create function usp_getinviters(p_pid int, p_groupid int)
returns table (inviterid int, usermoduleid int, firstname varchar, lastname varchar, emailid varchar,
    buttontype varchar, isactive boolean) language sql as $$
    select c.contactid, c.usermoduleid, c.firstname, c.lastname, c.emailid, c.buttontype, c.isactive
    from private_module_invitees c
    where c.profileid = p_pid and (p_groupid = 0 or c.usermoduleid = p_groupid)
    order by c.firstname, c.lastname, c.contactid
$$;

-- @InviationID 0: a new invitation of the invitee @InvatorID from a device, with the OTP sent to it; its id.
-- Otherwise the invitation takes @Status and the device's details only when @OTP matches the stored OTP:
-- its id, or no row (0) where it does not match.
create function usp_insert_update_invitations(p_invatorid int, p_inviationid int, p_usermoduleid int, p_pid int,
    p_status varchar default null, p_deviceid varchar default null, p_uniqueid varchar default null,
    p_otp varchar default null, p_devicetype varchar default null, p_mobilenumber varchar default null,
    p_buttontype varchar default null)
returns table (invitationid int) language plpgsql as $$
begin
    if p_inviationid = 0 then
        return query
        insert into private_module_invitations (inviterid, pid, usermoduleid, buttontype, status, deviceid, uniqueid,
            otp, devicetype, mobilenumber)
        values (p_invatorid, p_pid, p_usermoduleid, p_buttontype, p_status, p_deviceid, p_uniqueid, p_otp,
            p_devicetype, p_mobilenumber)
        returning private_module_invitations.invitationid;
    else
        return query
        update private_module_invitations i
        set status = coalesce(p_status, i.status), deviceid = coalesce(p_deviceid, i.deviceid),
            uniqueid = coalesce(p_uniqueid, i.uniqueid), devicetype = coalesce(p_devicetype, i.devicetype),
            mobilenumber = coalesce(p_mobilenumber, i.mobilenumber), buttontype = coalesce(p_buttontype, i.buttontype),
            modifieddate = now()
        where i.invitationid = p_inviationid and i.otp = p_otp
        returning i.invitationid;
    end if;
end
$$;

create function usp_getinvitationsbyinvitorid(p_invitorid int)
returns setof private_module_invitations language sql as $$
    select * from private_module_invitations where inviterid = p_invitorid order by invitationid
$$;

-- @ContactID 0 adds the invitee to the profile's button, otherwise changes the invitee; the invitee's id.
create function usp_insert_update_invitees(p_firstname varchar, p_profileid int, p_usermoduleid int, p_contactid int,
    p_lastname varchar default null, p_emailid varchar default null, p_buttontype varchar default null)
returns table (contactid int) language plpgsql as $$
begin
    if p_contactid = 0 then
        return query
        insert into private_module_invitees (profileid, usermoduleid, firstname, lastname, emailid, buttontype)
        values (p_profileid, p_usermoduleid, p_firstname, p_lastname, p_emailid, p_buttontype)
        returning private_module_invitees.contactid;
    else
        return query
        update private_module_invitees c
        set firstname = p_firstname, lastname = p_lastname, emailid = p_emailid,
            buttontype = coalesce(p_buttontype, c.buttontype), modifieddate = now()
        where c.contactid = p_contactid
        returning c.contactid;
    end if;
end
$$;

-- The profile's app name (its profile name) with the display names (tabname) of its active buttons.
create function usp_getappdisplaynames(p_pid int)
returns table (profileid int, appdisplayname varchar, usermoduleid int, buttontype varchar, tabname varchar)
language sql as $$
    select b.profileid, b.profilename, m.usermoduleid, m.buttontype, m.tabname
    from business_profiles b left join user_custom_modules m on m.profileid = b.profileid and m.isactive
    where b.profileid = p_pid
    order by m.orderno, m.usermoduleid
$$;
