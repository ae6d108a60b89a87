-- Procedures of src/BusinessDAL.cs.

-- The business profile's own columns, as every procedure that saves a profile writes them: a new profile where
-- @ProfileID is 0, else the one it names; its id, null where no profile has that id.
create function save_business_profile(p_profileid int, p_profilename varchar, p_websitename varchar, p_email varchar,
    p_description varchar, p_address1 varchar, p_address2 varchar, p_city varchar, p_state varchar, p_country varchar,
    p_categories varchar, p_catlistvals varchar, p_zipcode varchar, p_phone1 varchar, p_searchcities varchar,
    p_searchstates varchar, p_status varchar, p_membership int, p_userid int, p_isactive boolean)
returns int language plpgsql as $$
declare
    v_id int;
begin
    if p_profileid > 0 then
        update business_profiles b
        set profilename = p_profilename, websitename = p_websitename, email = p_email, description = p_description,
            address1 = p_address1, address2 = p_address2, city = p_city, state = p_state, country = p_country,
            categories = p_categories, catlistvals = p_catlistvals, zipcode = p_zipcode, phone1 = p_phone1,
            searchcities = p_searchcities, searchstates = p_searchstates, status = p_status, membership = p_membership,
            userid = p_userid, isactive = p_isactive
        where b.profileid = p_profileid
        returning b.profileid into v_id;
    else
        insert into business_profiles (profilename, websitename, email, description, address1, address2, city, state,
            country, categories, catlistvals, zipcode, phone1, searchcities, searchstates, status, membership, userid,
            isactive)
        values (p_profilename, p_websitename, p_email, p_description, p_address1, p_address2, p_city, p_state,
            p_country, p_categories, p_catlistvals, p_zipcode, p_phone1, p_searchcities, p_searchstates, p_status,
            p_membership, p_userid, p_isactive)
        returning business_profiles.profileid into v_id;
    end if;
    return v_id;
end
$$;

-- Saves a business profile: a new one where @ProfileID is 0, else the one it names; returns its id.
create function usp_managebusinessprofile1(p_profilename varchar, p_websitename varchar, p_email varchar,
    p_description varchar, p_address1 varchar, p_address2 varchar, p_city varchar, p_state varchar, p_country varchar,
    p_categories varchar, p_catlistvals varchar, p_zipcode varchar, p_phone1 varchar, p_searchcities varchar,
    p_searchstates varchar, p_status varchar, p_membership int, p_userid int, p_profileid int, p_isactive boolean,
    p_verificationtype varchar, p_id int)
returns table (profileid int) language plpgsql as $$
declare
    v_id int := save_business_profile(p_profileid, p_profilename, p_websitename, p_email, p_description, p_address1,
        p_address2, p_city, p_state, p_country, p_categories, p_catlistvals, p_zipcode, p_phone1, p_searchcities,
        p_searchstates, p_status, p_membership, p_userid, p_isactive);
begin
    update business_profiles b set verificationtype = p_verificationtype where b.profileid = v_id;
    return query select v_id;
end
$$;

-- The general-tab invitations this profile has sent to the email already.
create function usp_validategtabinvitation(p_profileid int, p_email varchar default null)
returns setof generaltab_invitations language sql as $$
    select * from generaltab_invitations where profileid = p_profileid and lower(sendto) = lower(p_email)
$$;

-- The affiliate invitations this profile has sent to the email already.
create function usp_validateaffinvitation(p_profileid int, p_email varchar default null)
returns setof affiliate_invitations language sql as $$
    select * from affiliate_invitations where profileid = p_profileid and lower(sendto) = lower(p_email)
$$;

create function usp_getprofilereviewsbyreviewid(p_reviewid int)
returns setof profile_reviews language sql as $$
    select * from profile_reviews where reviewid = p_reviewid
$$;

-- The number of affiliate invitations the user has sent.
create function usp_getinvitationscount(p_userid int)
returns table (invitationscount int) language sql as $$
    select count(*)::int from affiliate_invitations where userid = p_userid
$$;

create function usp_getsubscriptiondetails(p_typeid int)
returns setof subscriptions language sql as $$
    select * from subscriptions where typeid = p_typeid and isactive order by subscriptionid
$$;

create function usp_getordersubscriptionbyprofileid(p_profileid int)
returns setof profile_orders language sql as $$
    select * from profile_orders where profileid = p_profileid order by orderid desc
$$;

-- The user's own columns, as every procedure that saves a user writes them: a new user where @UserID is 0, else
-- the one it names; its id, null where no user has that id.
create function save_user(p_userid int, p_username varchar, p_password varchar, p_email varchar, p_firstname varchar,
    p_lastname varchar, p_pswdq1 varchar, p_pswda1 varchar, p_pswdq2 varchar, p_pswda2 varchar, p_roleid int,
    p_isactive boolean, p_address1 varchar, p_address2 varchar, p_city varchar, p_state varchar, p_country varchar,
    p_status varchar, p_zipcode varchar, p_phone varchar)
returns int language plpgsql as $$
declare
    v_id int;
begin
    if p_userid > 0 then
        update users u
        set username = p_username, password = p_password, email = p_email, firstname = p_firstname,
            lastname = p_lastname, pswdq1 = p_pswdq1, pswda1 = p_pswda1, pswdq2 = p_pswdq2, pswda2 = p_pswda2,
            roleid = p_roleid, isactive = p_isactive, address1 = p_address1, address2 = p_address2, city = p_city,
            state = p_state, country = p_country, status = p_status, zipcode = p_zipcode, phone = p_phone
        where u.userid = p_userid
        returning u.userid into v_id;
    else
        insert into users (username, password, email, firstname, lastname, pswdq1, pswda1, pswdq2, pswda2, roleid,
            isactive, address1, address2, city, state, country, status, zipcode, phone)
        values (p_username, p_password, p_email, p_firstname, p_lastname, p_pswdq1, p_pswda1, p_pswdq2, p_pswda2,
            p_roleid, p_isactive, p_address1, p_address2, p_city, p_state, p_country, p_status, p_zipcode, p_phone)
        returning users.userid into v_id;
    end if;
    return v_id;
end
$$;

-- Saves a user: a new one where @UserID is 0, else the one it names; returns its id.
create function usp_manageuser(p_username varchar, p_password varchar, p_email varchar default null,
    p_firstname varchar default null, p_lastname varchar default null, p_pswdq1 varchar default null,
    p_pswda1 varchar default null, p_pswdq2 varchar default null, p_pswda2 varchar default null, p_roleid int default null,
    p_isactive boolean default true, p_address1 varchar default null, p_address2 varchar default null,
    p_city varchar default null, p_state varchar default null, p_country varchar default null,
    p_status varchar default null, p_zipcode varchar default null, p_phone varchar default null, p_userid int default 0,
    p_isfree boolean default false)
returns table (userid int) language plpgsql as $$
declare
    v_id int := save_user(p_userid, p_username, p_password, p_email, p_firstname, p_lastname, p_pswdq1, p_pswda1, p_pswdq2,
        p_pswda2, p_roleid, p_isactive, p_address1, p_address2, p_city, p_state, p_country, p_status, p_zipcode, p_phone);
begin
    if v_id is not null then
        update users u set isfree = p_isfree where u.userid = v_id;
        return query select v_id;
    end if;
end
$$;

create function usp_deleteprofilesubscriptionorder(p_orderid int)
returns void language sql as $$
    delete from profile_orders where orderid = p_orderid
$$;

-- The user whose stored user name and password both match; no row otherwise.
create function usp_validateuser(p_username varchar, p_password varchar)
returns setof users language sql as $$
    select * from users where lower(username) = lower(p_username) and password = p_password
$$;

-- The top-level categories (those without a parent).
create function usp_getmainindustrycategories()
returns setof categories language sql as $$
    select * from categories where parentid is null and isactive order by categoryname
$$;

create function usp_getuserdetailsbyuserid(p_userid int)
returns setof users language sql as $$
    select * from users where userid = p_userid
$$;

create function usp_getbusinessprofilebyid(p_profileid int)
returns setof business_profiles language sql as $$
    select * from business_profiles where profileid = p_profileid
$$;

create function usp_getsubscriptionbyname(p_subname varchar)
returns setof subscriptions language sql as $$
    select * from subscriptions where lower(subname) = lower(p_subname) and isactive
$$;

-- The stored discount of this code while it is active and not expired.
create function usp_getdiscountdetails(p_disccode varchar)
returns setof discounts language sql as $$
    select * from discounts
    where disccode = p_disccode and isactive and (expirydate is null or expirydate >= current_date)
$$;

-- Records a profile's order, inactive until its payment is confirmed; returns its id.
create function usp_addbusinessprofileorder(p_profileid int, p_userid int, p_subcribeid int, p_price numeric,
    p_ecitycost numeric, p_einduscost numeric, p_disccode varchar default null, p_discamount numeric default 0,
    p_totalamount numeric default 0, p_tax numeric default 0, p_billamount numeric default 0, p_period int default 0,
    p_startdate varchar default null, p_enddate varchar default null, p_address1 varchar default null,
    p_address2 varchar default null, p_city varchar default null, p_statename varchar default null,
    p_zipcode varchar default null, p_country varchar default null, p_ptype varchar default null,
    p_ccnumber varchar default null, p_ccfirstname varchar default null, p_cclastname varchar default null,
    p_ccmonth int default null, p_ccyear int default null, p_ccvv varchar default null, p_ctype varchar default null,
    p_isrecurring boolean default false)
returns table (orderid int) language sql as $$
    insert into profile_orders (profileid, userid, subcribeid, price, ecitycost, einduscost, disccode, discamount,
        totalamount, tax, billamount, period, startdate, enddate, address1, address2, city, statename, zipcode,
        country, ptype, ccnumber, ccfirstname, cclastname, ccmonth, ccyear, ctype, isrecurring)
    values (p_profileid, p_userid, p_subcribeid, p_price, p_ecitycost, p_einduscost, p_disccode, p_discamount,
        p_totalamount, p_tax, p_billamount, p_period, nullif(p_startdate, '')::date, nullif(p_enddate, '')::date,
        p_address1, p_address2, p_city, p_statename, p_zipcode, p_country, p_ptype, p_ccnumber, p_ccfirstname,
        p_cclastname, p_ccmonth, p_ccyear, p_ctype, p_isrecurring)
    returning orderid
$$;

-- Sets the payment outcome on the profile's order and the profile's active flag; returns the order id.
create function usp_updatebusinessprofileorderstatus(p_orderid int, p_profileid int, p_userid int,
    p_isactive boolean, p_responsestr varchar default null)
returns table (orderid int) language plpgsql as $$
declare
    v_id int;
begin
    update profile_orders o
    set isactive = p_isactive, responsestr = p_responsestr, status = case when p_isactive then 'Active' else 'Failed' end
    where o.orderid = p_orderid and o.profileid = p_profileid
    returning o.orderid into v_id;
    if v_id is not null then
        update business_profiles b set isactive = p_isactive where b.profileid = p_profileid;
        return query select v_id;
    end if;
end
$$;

-- Counts a view once a session; returns the profile's number of views.
create function usp_insertprofilestats(p_ipaddress varchar default null, p_profileid int default 0,
    p_sesid varchar default null)
returns table (views int) language plpgsql as $$
begin
    insert into profile_stats (profileid, ipaddress, sesid)
    select p_profileid, p_ipaddress, p_sesid
    where not exists (select 1 from profile_stats s where s.profileid = p_profileid and s.sesid = p_sesid);
    return query select count(*)::int from profile_stats s where s.profileid = p_profileid;
end
$$;

create function usp_getprofileorderbyid(p_orderid int)
returns setof profile_orders language sql as $$
    select * from profile_orders where orderid = p_orderid
$$;

-- Cancels the order and deactivates its profile; returns 1, or 0 where no open order has the id.
create function usp_cancelbusinessregistrationbyid(p_orderid int)
returns table (cancelled int) language plpgsql as $$
declare
    v_profileid int;
begin
    update profile_orders o set status = 'Cancelled', isactive = false
    where o.orderid = p_orderid and o.status <> 'Cancelled'
    returning o.profileid into v_profileid;
    if v_profileid is not null then
        update business_profiles b set isactive = false where b.profileid = v_profileid;
    end if;
    return query select (v_profileid is not null)::int;
end
$$;

create function usp_getbusinessprofilebyuserid(p_userid int)
returns setof business_profiles language sql as $$
    select * from business_profiles where userid = p_userid order by profileid
$$;

-- The profile's affiliates with their businesses, newest first; the first five where @top5flag is set.
create function usp_getprofileaffiliates(p_profileid int, p_top5flag boolean default false)
returns table (profile_affiliate_id int, profileid int, affiliateid int, userid int, uniqueid varchar,
    createddate timestamp, profilename varchar, websitename varchar, email varchar, city varchar, state varchar,
    logopath varchar) language sql as $$
    select a.profile_affiliate_id, a.profileid, a.affiliateid, a.userid, a.uniqueid, a.createddate, b.profilename,
        b.websitename, b.email, b.city, b.state, b.logopath
    from profile_affiliates a left join business_profiles b on b.profileid = a.affiliateid
    where a.profileid = p_profileid
    order by a.createddate desc, a.profile_affiliate_id desc
    limit case when p_top5flag then 5 end
$$;

-- The profile's web links in their order; the first five where @top5flag is set.
create function usp_getprofilebusinesslinks(p_top5flag boolean, p_profileid int)
returns setof web_links language sql as $$
    select * from web_links where profileid = p_profileid and isactive
    order by orderno nulls last, linkid
    limit case when p_top5flag then 5 end
$$;

create function usp_getprofilenamebyprofileid(p_profileid int)
returns table (profilename varchar) language sql as $$
    select profilename from business_profiles where profileid = p_profileid
$$;

-- Updates the profile's details; returns its id, no row where no profile has the id.
create function usp_updatebusinessprofile(p_profilename varchar, p_description varchar default null,
    p_contactname varchar default null, p_bdays varchar default null, p_bhours varchar default null,
    p_address1 varchar default null, p_address2 varchar default null, p_city varchar default null,
    p_state varchar default null, p_zipcode varchar default null, p_phone1 varchar default null,
    p_extenction varchar default null, p_fax varchar default null, p_userid int default 0, p_profileid int default 0)
returns table (profileid int) language sql as $$
    update business_profiles b
    set profilename = p_profilename, description = p_description, contactname = p_contactname, bdays = p_bdays,
        bhours = p_bhours, address1 = p_address1, address2 = p_address2, city = p_city, state = p_state,
        zipcode = p_zipcode, phone1 = p_phone1, extenction = p_extenction, fax = p_fax
    where b.profileid = p_profileid
    returning b.profileid
$$;

-- Sets the profile's logo; returns its id, no row where no profile has the id.
create function usp_updatebusinesslogo(p_logopath varchar, p_profileid int, p_userid int default 0, p_id int default 0)
returns table (profileid int) language sql as $$
    update business_profiles b set logopath = p_logopath where b.profileid = p_profileid
    returning b.profileid
$$;
