-- Procedures of src/SocialMediaAutoShareDAL.cs.

-- Links the Facebook account (@ProfileId) to the app profile, or renews its tokens and flags where linked.
create function usp_insertfacebookdata(p_appprofileid int, p_appuserid int, p_createduserid int, p_profileid varchar,
    p_isautoshare boolean, p_isdefault boolean, p_username varchar default null, p_usertoken varchar default null,
    p_apptoken varchar default null)
returns void language plpgsql as $$
begin
    update facebook_profiles f
    set appuserid = p_appuserid, username = p_username, usertoken = p_usertoken, apptoken = p_apptoken,
        isautoshare = p_isautoshare, isdefault = p_isdefault, modifieddate = now()
    where f.appprofileid = p_appprofileid and f.profileid = p_profileid;
    if not found then
        insert into facebook_profiles (appprofileid, appuserid, createduserid, username, profileid, usertoken, apptoken,
            isautoshare, isdefault)
        values (p_appprofileid, p_appuserid, p_createduserid, p_username, p_profileid, p_usertoken, p_apptoken,
            p_isautoshare, p_isdefault);
    end if;
end
$$;

-- Stores a page of the Facebook account @UserId for the app profile, or renews it where stored.
create function usp_insertfbpagesdata(p_pageid varchar, p_userid varchar, p_isdefault boolean, p_profileid int,
    p_pagename varchar default null, p_pagetoken varchar default null)
returns void language plpgsql as $$
begin
    update facebook_pages p
    set pagename = p_pagename, userid = p_userid, pagetoken = p_pagetoken, isdefault = p_isdefault, modifieddate = now()
    where p.pageid = p_pageid and p.profileid = p_profileid;
    if not found then
        insert into facebook_pages (pageid, pagename, userid, pagetoken, isdefault, profileid)
        values (p_pageid, p_pagename, p_userid, p_pagetoken, p_isdefault, p_profileid);
    end if;
end
$$;

-- The Facebook accounts linked to the app profile, a row for each of their pages (none: one row without page).
create function usp_getexistinguserdata(p_profileid int)
returns table (id int, appprofileid int, appuserid int, username varchar, profileid varchar, usertoken varchar,
    apptoken varchar, isautoshare boolean, isdefault boolean, pageid varchar, pagename varchar, pagetoken varchar,
    pageisdefault boolean) language sql as $$
    select f.id, f.appprofileid, f.appuserid, f.username, f.profileid, f.usertoken, f.apptoken, f.isautoshare,
        f.isdefault, p.pageid, p.pagename, p.pagetoken, p.isdefault
    from facebook_profiles f left join facebook_pages p on p.userid = f.profileid and p.profileid = f.appprofileid
    where f.appprofileid = p_profileid
    order by f.id, p.id
$$;

create function usp_getfbpageaccesstokenbypageid(p_fbpageid varchar)
returns table (pagetoken varchar) language sql as $$
    select p.pagetoken from facebook_pages p where p.pageid = p_fbpageid
    order by coalesce(p.modifieddate, p.createddate) desc, p.id desc limit 1
$$;

-- Links the user's Twitter account, or replaces the one linked (a user has one).
create function usp_inserttwitterdata(p_isautopost boolean, p_userid int, p_profileid int, p_createduserid int,
    p_accesstoken varchar default null, p_pin varchar default null, p_twittername varchar default null)
returns void language plpgsql as $$
begin
    update twitter_accounts t
    set accesstoken = p_accesstoken, pin = p_pin, twittername = p_twittername, isautopost = p_isautopost,
        profileid = p_profileid, modifieddate = now()
    where t.userid = p_userid;
    if not found then
        insert into twitter_accounts (accesstoken, pin, twittername, isautopost, userid, profileid, createduserid)
        values (p_accesstoken, p_pin, p_twittername, p_isautopost, p_userid, p_profileid, p_createduserid);
    end if;
end
$$;

-- The Twitter accounts linked to the app profile.
create function usp_gettwitterdatabyuserid(p_profileid int)
returns setof twitter_accounts language sql as $$
    select * from twitter_accounts where profileid = p_profileid order by id
$$;

-- Unlinks the user's accounts of @MediaType: 'Facebook' (with their pages) or 'Twitter'.
create function usp_deletesocialuserdata(p_userid int, p_mediatype varchar)
returns void language sql as $$
    delete from facebook_pages p
    where lower(p_mediatype) = 'facebook'
      and (p.userid, p.profileid) in (select f.profileid, f.appprofileid from facebook_profiles f where f.appuserid = p_userid);
    delete from facebook_profiles where lower(p_mediatype) = 'facebook' and appuserid = p_userid;
    delete from twitter_accounts where lower(p_mediatype) = 'twitter' and userid = p_userid;
$$;

-- Sets the default-wall flag: @Type 'Page' of the page @PageID of the Facebook account @ID, 'Profile' of the account's own wall.
create function usp_updateflagdata(p_id varchar, p_flag boolean, p_type varchar, p_pageid varchar default null)
returns void language sql as $$
    update facebook_pages set isdefault = p_flag, modifieddate = now()
    where lower(p_type) = 'page' and pageid = p_pageid and userid = p_id;
    update facebook_profiles set isdefault = p_flag, modifieddate = now()
    where lower(p_type) = 'profile' and profileid = p_id;
$$;

-- Sets whether the user's Twitter account posts automatically.
create function usp_twitterupdateflagdata(p_userid int, p_flag boolean)
returns void language sql as $$
    update twitter_accounts set isautopost = p_flag, modifieddate = now() where userid = p_userid
$$;

-- The user's shares (auto_share_details), newest first.
create function usp_sharedmediahistory(p_userid int)
returns setof auto_share_details language sql as $$
    select * from auto_share_details a where a.userid = p_userid order by a.senddate desc, a.id desc
$$;
