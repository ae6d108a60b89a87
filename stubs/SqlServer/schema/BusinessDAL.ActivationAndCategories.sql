-- Procedures of src/BusinessDAL.ActivationAndCategories.cs.

-- Saves the business profile of a user invited to a general tab (a new one where @ProfileID is 0, else the one it
-- names) and records the invitation of @UniqueID from @GeneraltabProfileId where none is recorded yet; returns the
-- profile's id, no row where no profile has a given id.
create function usp_addgeneraltabuserbusinessprofile1(p_membership int, p_userid int, p_profileid int,
    p_isactive boolean, p_generaltabprofileid int, p_profilename varchar default null, p_websitename varchar default null,
    p_email varchar default null, p_description varchar default null, p_address1 varchar default null,
    p_address2 varchar default null, p_city varchar default null, p_state varchar default null,
    p_country varchar default null, p_categories varchar default null, p_catlistvals varchar default null,
    p_zipcode varchar default null, p_phone1 varchar default null, p_searchcities varchar default null,
    p_searchstates varchar default null, p_status varchar default null, p_uniqueid varchar default null,
    p_leadcode varchar default null)
returns table (profileid int) language plpgsql as $$
declare
    v_id int := save_business_profile(p_profileid, p_profilename, p_websitename, p_email, p_description, p_address1,
        p_address2, p_city, p_state, p_country, p_categories, p_catlistvals, p_zipcode, p_phone1, p_searchcities,
        p_searchstates, p_status, p_membership, p_userid, p_isactive);
begin
    if v_id is not null then
        update business_profiles b set generaltabprofileid = p_generaltabprofileid, leadcode = p_leadcode
        where b.profileid = v_id;
        insert into generaltab_invitations (profileid, sendto, buzname, userid, uniqueid, status)
        select p_generaltabprofileid, p_email, p_profilename, p_userid, p_uniqueid, 'Pending'
        where p_uniqueid is not null
          and not exists (select 1 from generaltab_invitations i where i.uniqueid = p_uniqueid);
        return query select v_id;
    end if;
end
$$;

-- The id of the profile's link to the general-tab member; no row where it has none.
create function usp_verifygeneraltabprofiledetails(p_profileid int, p_generaltabid int)
returns table (profile_generaltab_id int) language sql as $$
    select profile_generaltab_id from profile_generaltabs where profileid = p_profileid and generaltabid = p_generaltabid
$$;

-- The number of other profiles that have this profile code already.
create function ser_checkbusinessname(p_profile_id int, p_profile_code varchar default null)
returns table (profilecount int) language sql as $$
    select count(*)::int from business_profiles
    where lower(profile_code) = lower(p_profile_code) and profileid <> p_profile_id
$$;

-- Sets the profile's code; @ID is not needed, the code is kept on the profile.
create function ser_addprofilecodeforbusiness(p_profile_id int, p_profile_code varchar default null, p_id int default 0)
returns void language sql as $$
    update business_profiles set profile_code = p_profile_code where profileid = p_profile_id
$$;

create function usp_getstatecodeforstatename(p_state_name varchar default null)
returns table (state_code varchar) language sql as $$
    select state_code from states where lower(state_name) = lower(p_state_name) order by state_id limit 1
$$;

-- Marks the general-tab invitation of this unique id accepted by the profile; returns its id, no row for an unknown id.
create function usp_activategtabuser(p_gtabunique varchar, p_profileid int)
returns table (invitationid int) language sql as $$
    update generaltab_invitations i set receiveprofileid = p_profileid, status = 'Accepted'
    where i.uniqueid = p_gtabunique
    returning i.invitationid
$$;

-- The names of the main categories (industry categories).
create function usp_getdistinctindustryname()
returns table (categoryname varchar) language sql as $$
    select distinct categoryname from categories where parentid is null and isactive order by categoryname
$$;

-- The industries (subcategories) of the main category of this name.
create function usp_getallbusinessnameofbusinesscategory(p_industry_category varchar default null)
returns setof categories language sql as $$
    select c.* from categories c join categories p on p.categoryid = c.parentid
    where lower(p.categoryname) = lower(p_industry_category) and c.isactive
    order by c.categoryname
$$;

create function ser_getallprofiledetails()
returns setof business_profiles language sql as $$
    select * from business_profiles order by profileid
$$;

create function usp_getindustrynameforindustryid(p_industryid int)
returns table (categoryname varchar) language sql as $$
    select categoryname from categories where categoryid = p_industryid
$$;

create function usp_getindustryidforindustryname(p_industry_name varchar default null)
returns setof categories language sql as $$
    select * from categories where lower(categoryname) = lower(p_industry_name) order by categoryid
$$;

create function alrt_deletealert(p_alert_id int)
returns void language sql as $$
    delete from alerts where alert_id = p_alert_id
$$;

create function alrt_getalertbyalertid(p_alertid int)
returns setof alerts language sql as $$
    select * from alerts where alert_id = p_alertid
$$;

create function usp_insertuseractivationcode(p_user_id int, p_activation_code varchar default null)
returns void language sql as $$
    update users set activation_code = p_activation_code where userid = p_user_id
$$;

-- Whether a user has this activation code.
create function usp_checkuseracivationcode(p_activation_code varchar default null)
returns table (isvalid boolean) language sql as $$
    select exists (select 1 from users where activation_code = p_activation_code)
$$;

create function usp_getuseractivationcode(p_username varchar default null)
returns table (activation_code varchar) language sql as $$
    select activation_code from users where lower(username) = lower(p_username) order by userid limit 1
$$;

-- Enables the user of this activation code.
create function usp_enableuserflag(p_activation_code varchar default null)
returns void language sql as $$
    update users set isactive = true where activation_code = p_activation_code
$$;

-- The id of the user of this activation code while not yet enabled; no row otherwise.
create function usp_checkactivationcodeforactivateprofile(p_activation_code varchar default null)
returns table (userid int) language sql as $$
    select userid from users where activation_code = p_activation_code and not isactive order by userid limit 1
$$;

-- The number of users of this name in the vertical (a user without one counts in every vertical) and country.
create function checkusernameandpassword(p_username varchar default null, p_vertical varchar default null,
    p_country varchar default null)
returns table (usercount int) language sql as $$
    select count(*)::int from users
    where lower(username) = lower(p_username)
      and (vertical is null or lower(vertical) = lower(p_vertical))
      and lower(country) = lower(p_country)
$$;

-- The number of friends the profile has referred.
create function usp_getreferfriendstatus(p_profileid int)
returns table (refercount int) language sql as $$
    select count(*)::int from refer_friends where profileid = p_profileid
$$;

create function usp_getuserdetialsbyactivationcode(p_activation_code varchar default null)
returns setof users language sql as $$
    select * from users where activation_code = p_activation_code order by userid
$$;

-- The user's activation code (null where none is stored); no row for an unknown user.
create function checkuseractivationcodeforregistration(p_user_id int)
returns table (activation_code varchar) language sql as $$
    select activation_code from users where userid = p_user_id
$$;

-- Saves a user: a new one where @UserID is 0, else the one it names; returns its id, no row for an unknown id.
create function usp_manageuser1(p_roleid int, p_isactive boolean, p_userid int, p_username varchar default null,
    p_password varchar default null, p_email varchar default null, p_firstname varchar default null,
    p_lastname varchar default null, p_pswdq1 varchar default null, p_pswda1 varchar default null,
    p_pswdq2 varchar default null, p_pswda2 varchar default null, p_address1 varchar default null,
    p_address2 varchar default null, p_city varchar default null, p_state varchar default null,
    p_country varchar default null, p_status varchar default null, p_zipcode varchar default null,
    p_phone varchar default null, p_forumusername varchar default null)
returns table (userid int) language plpgsql as $$
declare
    v_id int := save_user(p_userid, p_username, p_password, p_email, p_firstname, p_lastname, p_pswdq1, p_pswda1, p_pswdq2,
        p_pswda2, p_roleid, p_isactive, p_address1, p_address2, p_city, p_state, p_country, p_status, p_zipcode, p_phone);
begin
    if v_id is not null then
        update users u set forumusername = p_forumusername where u.userid = v_id;
        return query select v_id;
    end if;
end
$$;

create function usp_getusernameandpasswordforuserid(p_userid int)
returns table (userid int, username varchar, password varchar, email varchar) language sql as $$
    select userid, username, password, email from users where userid = p_userid
$$;

-- The users that have a business profile.
create function usp_getalluserids()
returns table (userid int, username varchar, email varchar) language sql as $$
    select u.userid, u.username, u.email from users u
    where exists (select 1 from business_profiles b where b.userid = u.userid)
    order by u.userid
$$;

create function usp_getorderidbyuserid(p_userid int)
returns setof profile_orders language sql as $$
    select * from profile_orders where userid = p_userid order by orderid
$$;

-- The user where it is a test account; no row otherwise.
create function usp_gettestiddetails(p_userid int)
returns setof users language sql as $$
    select * from users where userid = p_userid and istestaccount
$$;

-- Sets the order's amounts and, where given, its dates.
create function usp_updateuserprofileorder(p_order_id int, p_price numeric, p_billamount numeric,
    p_citiesamount numeric, p_industriesamount numeric, p_startdate varchar default null, p_enddate varchar default null)
returns void language sql as $$
    update profile_orders
    set price = p_price, billamount = p_billamount, ecitycost = p_citiesamount, einduscost = p_industriesamount,
        startdate = coalesce(nullif(p_startdate, '')::date, startdate), enddate = coalesce(nullif(p_enddate, '')::date, enddate)
    where orderid = p_order_id
$$;

-- Sets the amounts of the profile's latest order.
create function usp_updateprofilesubcriptions(p_profileid int, p_discount numeric, p_billableamount numeric,
    p_subscriptionprice numeric)
returns void language sql as $$
    update profile_orders set price = p_subscriptionprice, discamount = p_discount, billamount = p_billableamount
    where orderid = (select max(orderid) from profile_orders where profileid = p_profileid)
$$;

-- The ten newest active profiles.
create function usp_getlatestprofiles()
returns setof business_profiles language sql as $$
    select * from business_profiles where isactive order by createddate desc, profileid desc limit 10
$$;

-- The ten best-rated active reviews, newest first among equals, with their businesses' names.
create function usp_gettopreviews()
returns table (reviewid int, profileid int, userid int, rating int, title varchar, review text, createddate timestamp,
    profilename varchar) language sql as $$
    select r.reviewid, r.profileid, r.userid, r.rating, r.title, r.review, r.createddate, b.profilename
    from profile_reviews r left join business_profiles b on b.profileid = r.profileid
    where r.isactive
    order by r.rating desc nulls last, r.createddate desc, r.reviewid desc
    limit 10
$$;
