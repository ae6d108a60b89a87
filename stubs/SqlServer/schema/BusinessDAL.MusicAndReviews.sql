-- Procedures of src/BusinessDAL.MusicAndReviews.cs.

-- The profile's active music files, its default file first.
create function usp_getactivebgmusic(p_profile_id int)
returns setof bgmusic_files language sql as $$
    select * from bgmusic_files where profile_id = p_profile_id and status_flag
    order by bgmusic_prime_flag desc, bgmusic_num, bgmusicfileid
$$;

-- The profile's active music files in their play sequence.
create function usp_getplaysequenceactivebgmusic(p_profile_id int)
returns setof bgmusic_files language sql as $$
    select * from bgmusic_files where profile_id = p_profile_id and status_flag
    order by bgmusic_num, bgmusicfileid
$$;

create function usp_delete_userbgmusicfiledetails(p_bgmusicfileid int)
returns void language sql as $$
    delete from bgmusic_files where bgmusicfileid = p_bgmusicfileid
$$;

-- Makes the file its profile's default (the profile's other default is cleared) or clears it; @ID: the acting user.
create function usp_updatedefaultbgmusicbymusicid(p_bgmusicfileid int, p_bgmusic_prime_flag boolean, p_id int)
returns void language sql as $$
    update bgmusic_files o set bgmusic_prime_flag = false, modifieduser = p_id, modifieddate = now()
    from bgmusic_files f
    where p_bgmusic_prime_flag and f.bgmusicfileid = p_bgmusicfileid and o.profile_id = f.profile_id
      and o.bgmusicfileid <> f.bgmusicfileid and o.bgmusic_prime_flag;
    update bgmusic_files set bgmusic_prime_flag = p_bgmusic_prime_flag, modifieduser = p_id, modifieddate = now()
    where bgmusicfileid = p_bgmusicfileid
$$;

-- Sets the file's place in the play sequence.
create function usp_updatebgmusicplaylistsequencebymusicid(p_bgmusicfileid int, p_bgmusic_num int, p_id int)
returns void language sql as $$
    update bgmusic_files set bgmusic_num = p_bgmusic_num, modifieduser = p_id, modifieddate = now()
    where bgmusicfileid = p_bgmusicfileid
$$;

-- Whether the profile's music plays by default (@ID, the acting user, is not stored).
create function usp_profileupdatebgmusicdefaultplay(p_profileid int, p_defaultbgmusicplay boolean, p_id int)
returns void language sql as $$
    update business_profiles set defaultbgmusicplay = p_defaultbgmusicplay where profileid = p_profileid
$$;

create function usp_getprofilebgmusicdefaultplay(p_profile_id int)
returns table (profileid int, defaultbgmusicplay boolean) language sql as $$
    select profileid, defaultbgmusicplay from business_profiles where profileid = p_profile_id
$$;

create function usp_getbgmusicpathmusicid(p_musicid int)
returns setof bgmusic_files language sql as $$
    select * from bgmusic_files where bgmusicfileid = p_musicid
$$;

-- Whether the profile's page shows its number of employees.
create function usp_updatenoofemployeesflag(p_profile_id int, p_noofemployees boolean)
returns void language sql as $$
    update business_profiles set noofemployees = p_noofemployees where profileid = p_profile_id
$$;

-- Whether the profile's page shows its year of establishment.
create function usp_updateyearodestablishmentflag(p_profile_id int, p_establishmentflag boolean)
returns void language sql as $$
    update business_profiles set establishmentflag = p_establishmentflag where profileid = p_profile_id
$$;

-- The emails that more than one of the user's contacts have, with how many have each
-- (@CheckFlag: no caller tells its meaning; taken and unused).
create function usp_getduplicateemailidsbyuser_id(p_user_id int, p_checkflag int)
returns table (email varchar, emailcount int) language sql as $$
    select min(email)::varchar, count(*)::int from user_contacts
    where userid = p_user_id and coalesce(email, '') <> ''
    group by lower(email) having count(*) > 1
    order by lower(email)
$$;

-- The user's contacts of the kind usp_getalluser_contactsbytype gives that share their email with another of them.
create function duplicate_user_contacts(p_user_id int, p_isprivatemodule boolean, p_checkflag int)
returns setof user_contacts language plpgsql as $$
begin
    return query
    with k as (select * from usp_getalluser_contactsbytype(p_user_id, p_checkflag, null, p_isprivatemodule))
    select k.* from k
    where coalesce(k.email, '') <> ''
      and exists (select 1 from k o where lower(o.email) = lower(k.email) and o.contactid <> k.contactid);
end
$$;

-- Page @pgnmb (from 1) of @pagesize of those contacts, by email; @pg gives the number of pages.
create function usp_getduplicatecontactsbyuserid(p_user_id int, p_isprivatemodule boolean, p_checkflag int,
    p_pgnmb int, p_pagesize int default 10, p_pg int default 0)
returns setof user_contacts language plpgsql as $$
declare
    v_size int := greatest(coalesce(p_pagesize, 10), 1);
begin
    perform set_config('out.pg', (select ceil(count(*)::numeric / v_size)::int
        from duplicate_user_contacts(p_user_id, p_isprivatemodule, p_checkflag))::text, true);
    return query
    select * from duplicate_user_contacts(p_user_id, p_isprivatemodule, p_checkflag) d
    order by lower(d.email), d.contactid
    offset (greatest(p_pgnmb, 1) - 1) * v_size limit v_size;
end
$$;

create function usp_updateusers_networkid(p_user_id int, p_networkid int)
returns void language sql as $$
    update users set networkid = p_networkid where userid = p_user_id
$$;

create function usp_getnetworkdetailsbyid(p_nid int)
returns setof networks language sql as $$
    select * from networks where nid = p_nid
$$;

-- Whether the profile's page shows its event calendar.
create function usp_updateeventcalendarflag(p_profileid int, p_eventcalendarflag boolean)
returns void language sql as $$
    update business_profiles set eventcalendarflag = p_eventcalendarflag where profileid = p_profileid
$$;

-- Whether the profile's page plays audio.
create function usp_updateaudiolag(p_profileid int, p_audioflag boolean)
returns void language sql as $$
    update business_profiles set audioflag = p_audioflag where profileid = p_profileid
$$;

-- The profile's newest event.
create function usp_gettop1profileeventsinfobyprofileid(p_profileid int)
returns setof calendars language sql as $$
    select * from calendars where profileid = p_profileid order by createddate desc, calendarid desc limit 1
$$;

-- The profile's latest active update.
create function usp_gettop1profilebusinessupdatesbyprofileid(p_profileid int)
returns setof business_updates language sql as $$
    select * from business_updates where profileid = p_profileid and status
    order by coalesce(publish_date, createddate) desc, updateid desc limit 1
$$;

-- The profile's published events that have not expired.
create function usp_getactiveeventscountbyprofileid(p_profileid int)
returns table (activecount int) language sql as $$
    select count(*)::int from calendars
    where profileid = p_profileid and ispublished and (exdate is null or exdate >= current_date)
$$;

-- The stored code while it is active, not expired and for this plan (a code of no plan is for any).
create function usp_getpromocodedetails(p_promocode varchar default null, p_priceplan varchar default null)
returns setof discounts language sql as $$
    select * from discounts
    where disccode = p_promocode and isactive and (expirydate is null or expirydate >= current_date)
      and (priceplan is null or lower(priceplan) = lower(p_priceplan))
$$;

-- The profile's about-us text and its HTML (@ID, the acting user, is not stored).
create function usp_updateprofileaboutusdetails(p_profileid int, p_id int, p_aboutustext varchar default null,
    p_edithtml varchar default null)
returns void language sql as $$
    update business_profiles set aboutustext = p_aboutustext, edithtml = p_edithtml where profileid = p_profileid
$$;

-- Updates the profile's details; returns its id, no row where no profile has the id
-- (@UserID and @ID, the acting user, are not stored).
create function usp_updatebusinessprofileforezsmartsitename(p_userid int, p_profileid int,
    p_latitude1 double precision, p_longitude1 double precision, p_id int, p_timezoneid int,
    p_profilename varchar default null, p_description varchar default null, p_contactname varchar default null,
    p_bdays varchar default null, p_bhours varchar default null, p_address1 varchar default null,
    p_address2 varchar default null, p_city varchar default null, p_state varchar default null,
    p_country varchar default null, p_zipcode varchar default null, p_phone1 varchar default null,
    p_extenction varchar default null, p_fax varchar default null, p_mobilenumber varchar default null,
    p_alternatephone varchar default null, p_description_edit_html varchar default null)
returns table (profileid int) language sql as $$
    update business_profiles b
    set profilename = p_profilename, description = p_description, contactname = p_contactname, bdays = p_bdays,
        bhours = p_bhours, address1 = p_address1, address2 = p_address2, city = p_city, state = p_state,
        country = p_country, zipcode = p_zipcode, phone1 = p_phone1, extenction = p_extenction, fax = p_fax,
        mobilenumber = p_mobilenumber, alternatephone = p_alternatephone, latitude1 = p_latitude1,
        longitude1 = p_longitude1, description_edit_html = p_description_edit_html, timezoneid = p_timezoneid
    where b.profileid = p_profileid
    returning b.profileid
$$;

-- The number of the user's groups of this name.
create function usp_checkgroupexistencebygroupname(p_userid int, p_grpnm varchar default null)
returns table (groupcount int) language sql as $$
    select count(*)::int from user_contact_groups where userid = p_userid and lower(contactgroupname) = lower(p_grpnm)
$$;

-- Sets the primary flag of all the profile's photos (false: none is primary); @ID: the acting user.
create function usp_disableprimaryimage(p_profileid int, p_photo_prime_flag boolean, p_id int)
returns void language sql as $$
    update profile_photos set photo_prime_flag = p_photo_prime_flag, modifieduser = p_id, modifieddate = now()
    where profileid = p_profileid and photo_prime_flag <> p_photo_prime_flag
$$;

create function usp_getprofilereviewsbyid(p_testimonialid int)
returns setof profile_reviews language sql as $$
    select * from profile_reviews where reviewid = p_testimonialid
$$;

-- The active reviews of the user's profiles, newest first, with the profile's name.
create function usp_getprofilereviewsbyuserid(p_userid int)
returns table (reviewid int, profileid int, userid int, rating int, title varchar, review text, createddate timestamp,
    profilename varchar) language sql as $$
    select r.reviewid, r.profileid, r.userid, r.rating, r.title, r.review, r.createddate, b.profilename
    from profile_reviews r join business_profiles b on b.profileid = r.profileid
    where b.userid = p_userid and r.isactive
    order by r.createddate desc, r.reviewid desc
$$;

-- As usp_getprofilereviewsbyuserid, of the profiles in the category, rated @Rating or better.
create function usp_getprofilereviewsforcategory(p_rating int, p_userid int, p_category varchar default null)
returns table (reviewid int, profileid int, userid int, rating int, title varchar, review text, createddate timestamp,
    profilename varchar) language sql as $$
    select r.* from usp_getprofilereviewsbyuserid(p_userid) r
    join business_profiles b on b.profileid = r.profileid
    where position(lower(p_category) in lower(coalesce(b.categories, ''))) > 0 and r.rating >= p_rating
$$;

-- Makes the user a test account (@flag not 0) or not (0).
create function usp_changetotestaccount(p_user_id int, p_flag int)
returns void language sql as $$
    update users set istestaccount = (p_flag <> 0) where userid = p_user_id
$$;

-- The user's name; no row for an unknown user.
create function usp_getcreateduser(p_user_id int)
returns table (username varchar) language sql as $$
    select username from users where userid = p_user_id
$$;

create function usp_insertgoogleplaceresponsedetails(p_userid int, p_businessname varchar default null,
    p_address varchar default null, p_city varchar default null, p_types varchar default null,
    p_referencekey varchar default null, p_referenceid varchar default null)
returns void language sql as $$
    insert into google_place_responses (userid, businessname, address, city, types, referencekey, referenceid)
    values (p_userid, p_businessname, p_address, p_city, p_types, p_referencekey, p_referenceid)
$$;

create function usp_getgoogleplacestypes()
returns setof google_place_types language sql as $$
    select * from google_place_types where isactive order by typename
$$;

create function usp_add_temp_mailinglist(p_userid int, p_mailing_emailid varchar default null)
returns void language sql as $$
    insert into temp_mailing_lists (userid, mailing_emailid) values (p_userid, p_mailing_emailid)
$$;

create function usp_gettempmailinglistdetails(p_userid int)
returns setof temp_mailing_lists language sql as $$
    select * from temp_mailing_lists where userid = p_userid order by id
$$;
