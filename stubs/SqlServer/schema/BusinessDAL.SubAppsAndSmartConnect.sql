-- Procedures of src/BusinessDAL.SubAppsAndSmartConnect.cs.

-- 1 where the profile may use the module of the button type: it has such an active button not past its expiry date,
-- or bought the add-on of that type; else 0.
create function usp_checkmodulepermission(p_profileid int, p_buttontype varchar default null)
returns table (haspermission int) language sql as $$
    select (exists (select 1 from user_custom_modules m
                    where m.profileid = p_profileid and m.buttontype = p_buttontype and m.isactive
                      and (m.expireddate is null or m.expireddate >= now()))
         or exists (select 1 from purchase_addons a where a.profileid = p_profileid and a.purchasetype = p_buttontype))::int
$$;

-- Whether the button is shown in the app.
create function usp_checkmodule_on_off(p_userid int, p_usermoduleid int, p_buttontype varchar default null)
returns table (isvisible boolean) language sql as $$
    select m.isvisible from user_custom_modules m where m.usermoduleid = p_usermoduleid and m.buttontype = p_buttontype
$$;

-- The order in which the button lists its items.
create function usp_checkmoduleordertype(p_userid int, p_usermoduleid int, p_buttontype varchar default null)
returns table (displayordertype int) language sql as $$
    select m.displayordertype from user_custom_modules m
    where m.usermoduleid = p_usermoduleid and m.buttontype = p_buttontype
$$;

-- The store's active items of the category sold everywhere or by the site and package.
create function usp_getstoreitems_new(p_packageid int, p_profileid int, p_category varchar default null,
    p_domainname varchar default null)
returns setof store_items language sql as $$
    select * from store_items s
    where s.isactive and lower(s.category) = lower(p_category)
      and (s.domainname is null or lower(s.domainname) = lower(p_domainname))
      and (s.packageid is null or s.packageid = p_packageid)
    order by s.orderno, s.itemid
$$;

-- What the package costs for each term, with the cost of a month of that term.
create function usp_caliculateamount(p_packageid int)
returns table (packageid int, description varchar, period int, amount numeric, monthlyamount numeric) language sql as $$
    select t.packageid, t.description, p.period, p.price, round(p.price / p.period, 2)
    from package_types t join package_prices p on p.packageid = t.packageid
    where t.packageid = p_packageid
    order by p.period
$$;

-- Adds @MemorySize to the memory the profile uses.
create function usp_updatememoryspace(p_profileid int, p_createduser int, p_memorysize int)
returns void language sql as $$
    update business_profiles set memorysize = memorysize + p_memorysize where profileid = p_profileid
$$;

-- Gives the profile the site's button of the type it bought with its order (@OrderDetailsId, which must be the
-- profile's), in force until @RenewalDate; returns the button's id (none where the order or button is unknown).
create function usp_insertpackageitem(p_orderdetailsid int, p_renewaldate timestamp, p_profileid int, p_userid int,
    p_domainname varchar default null, p_buttontype varchar default null, p_accesstype varchar default null)
returns table (usermoduleid int) language sql as $$
    insert into user_custom_modules (profileid, userid, moduleid, defaultbuttonid, appicon, tabname, buttontype,
        purchasetype, manageurl, accesstype, orderdetailsid, orderno, expireddate, createduser)
    select p_profileid, p_userid, d.moduleid, d.defaultbuttonid, d.appicon, d.tabname, d.buttontype, 'Package',
        d.manageurl, p_accesstype, p_orderdetailsid, d.orderno, p_renewaldate, p_userid
    from default_app_buttons d
    where lower(d.domainname) = lower(p_domainname) and d.buttontype = p_buttontype
      and exists (select 1 from order_details o where o.orderdetailsid = p_orderdetailsid and o.profileid = p_profileid)
    limit 1
    returning usermoduleid
$$;

create function usp_insertpurchaseaddons(p_profileid int, p_userid int, p_cuserid int, p_purchasetype varchar default null)
returns void language sql as $$
    insert into purchase_addons (profileid, userid, cuserid, purchasetype)
    values (p_profileid, p_userid, p_cuserid, p_purchasetype)
$$;

create function usp_enablesmssetup(p_profileid int)
returns void language sql as $$
    update business_profiles set issmssetup = true where profileid = p_profileid and not issmssetup
$$;

-- The active profiles of the user @UserID or of the user with the email, of the vertical where one is given.
create function usp_getsubappsbyuserid_emailid(p_userid int, p_emailid varchar default null,
    p_vertical varchar default null)
returns setof business_profiles language sql as $$
    select b.* from business_profiles b join users u on u.userid = b.userid
    where b.isactive and (u.userid = p_userid or lower(u.email) = lower(p_emailid))
      and (coalesce(p_vertical, '') = '' or lower(u.vertical) = lower(p_vertical))
    order by b.profilename, b.profileid
$$;

-- Asks to make the profile a sub-app of the parent, unless such a request is pending or accepted already.
create function usp_insertsubappinvitationrequest(p_parentprofileid int, p_profileid int, p_userid int,
    p_notes varchar default null)
returns void language sql as $$
    insert into subapp_invitations (parentprofileid, profileid, notes, userid)
    select p_parentprofileid, p_profileid, p_notes, p_userid
    where not exists (select 1 from subapp_invitations i where i.parentprofileid = p_parentprofileid
                      and i.profileid = p_profileid and i.status in ('Pending', 'Accepted'))
$$;

-- The request, where the profile is its parent or its sub-app, with both profiles' names.
create function usp_getsubappinvitationsbyinvitationid(p_profileid int, p_invitationid int)
returns table (invitationid int, parentprofileid int, parentprofilename varchar, profileid int, profilename varchar,
    notes text, status varchar, createddate timestamp) language sql as $$
    select i.invitationid, i.parentprofileid, p.profilename, i.profileid, b.profilename, i.notes, i.status, i.createddate
    from subapp_invitations i
        left join business_profiles p on p.profileid = i.parentprofileid
        left join business_profiles b on b.profileid = i.profileid
    where i.invitationid = p_invitationid and p_profileid in (i.parentprofileid, i.profileid)
$$;

create function usp_updatesubappinvitation(p_invitationid int, p_profileid int, p_notes varchar default null,
    p_status varchar default null)
returns void language sql as $$
    update subapp_invitations i
    set status = coalesce(p_status, i.status), notes = coalesce(p_notes, i.notes), modifieddate = now()
    where i.invitationid = p_invitationid and p_profileid in (i.parentprofileid, i.profileid)
$$;

create function usp_deleteprivatecallhistory(p_historyid int)
returns void language sql as $$
    delete from call_addons_history h
    where h.calladdonshistoryid = p_historyid
      and exists (select 1 from user_custom_modules c where c.usermoduleid = h.usermoduleid and c.buttontype = 'PrivateCall')
$$;

-- The parent's sub-app requests whose profile's name holds @SearchTag, with their status; @TotalAffiliates counts the
-- accepted ones.
create function usp_getsubappsbyparentid(p_parentprofileid int, p_searchtag varchar default null,
    p_totalaffiliates int default null)
returns table (invitationid int, profileid int, profilename varchar, email varchar, city varchar, notes text,
    status varchar, createddate timestamp) language plpgsql as $$
begin
    perform set_config('out.totalaffiliates', (select count(*) from subapp_invitations i
        where i.parentprofileid = p_parentprofileid and i.status = 'Accepted')::text, true);
    return query
    select i.invitationid, b.profileid, b.profilename, b.email, b.city, i.notes, i.status, i.createddate
    from subapp_invitations i join business_profiles b on b.profileid = i.profileid
    where i.parentprofileid = p_parentprofileid
      and position(lower(coalesce(p_searchtag, '')) in lower(coalesce(b.profilename, ''))) > 0
    order by b.profilename, b.profileid;
end
$$;

-- The billing name and address of the profile's default card.
create function usp_getbillinfodetailsbyprofileid(p_profileid int)
returns setof payment_cards language sql as $$
    select * from payment_cards where profileid = p_profileid and isdefault order by id desc
$$;

-- The profile's default card, where it has not expired.
create function usp_getpaymentbillinginfo(p_profileid int)
returns setof payment_cards language sql as $$
    select * from payment_cards c
    where c.profileid = p_profileid and c.isdefault
      and make_date(c.expiration_year, c.expiration_month, 1) + interval '1 month' > now()
    order by c.id desc
$$;

-- 1 where the profile has an accepted sub-app that is active, else 0.
create function usp_validateusersubapp(p_profileid int)
returns table (isvalid int) language sql as $$
    select exists (select 1 from subapp_invitations i join business_profiles b on b.profileid = i.profileid
                   where i.parentprofileid = p_profileid and i.status = 'Accepted' and b.isactive)::int
$$;

-- The button's categories and the site's default ones (the defaults first).
create function usp_getsmartconnectcategoriesbyumid(p_usermoduleid int, p_profileid int, p_dominaname varchar default null)
returns setof smart_connect_categories language sql as $$
    select * from smart_connect_categories c
    where (c.profileid = p_profileid and c.usermoduleid = p_usermoduleid)
       or (c.profileid is null and lower(c.domainname) = lower(p_dominaname))
    order by c.profileid nulls first, c.categoryname, c.categoryid
$$;

-- Deletes the profile's category; its messages are left without one.
create function usp_deletesmartconnectcategorybycatid(p_catgoryid int, p_userid int, p_profileid int)
returns void language sql as $$
    update call_addons_history set categoryid = null where categoryid = p_catgoryid and profileid = p_profileid;
    delete from smart_connect_categories where categoryid = p_catgoryid and profileid = p_profileid;
$$;

-- Adds the category (@CatgoryID 0) or changes the profile's category @CatgoryID; returns its id.
create function usp_insert_update_smartconnectcategory(p_catgoryid int, p_umid int, p_profileid int, p_userid int,
    p_categoryname varchar default null, p_description varchar default null, p_catetype varchar default null)
returns table (categoryid int) language plpgsql as $$
begin
    if coalesce(p_catgoryid, 0) = 0 then
        return query insert into smart_connect_categories as c (categoryname, description, usermoduleid, profileid, userid,
            catetype) values (p_categoryname, p_description, p_umid, p_profileid, p_userid, p_catetype)
        returning c.categoryid;
    else
        return query update smart_connect_categories c
        set categoryname = p_categoryname, description = p_description, usermoduleid = p_umid, userid = p_userid,
            catetype = p_catetype, modifieddate = now()
        where c.categoryid = p_catgoryid and c.profileid = p_profileid
        returning c.categoryid;
    end if;
end
$$;

create function usp_getsmartconnectcategorydetilsbyid(p_categoryid int)
returns setof smart_connect_categories language sql as $$
    select * from smart_connect_categories where categoryid = p_categoryid
$$;

-- Marks the profile's message (of a button of the type) read; gives it with its category, then its replies.
create function usp_getmessagedetailsbyid(p_messagehistoryid int, p_profileid int, p_buttontype varchar default null)
returns setof refcursor language plpgsql as $$
declare
    c1 refcursor;
    c2 refcursor;
begin
    update call_addons_history h set isread = true
    where h.calladdonshistoryid = p_messagehistoryid and h.profileid = p_profileid and not h.isread;
    open c1 for select h.*, c.categoryname, m.tabname
        from call_addons_history h join user_custom_modules m on m.usermoduleid = h.usermoduleid
            left join smart_connect_categories c on c.categoryid = h.categoryid
        where h.calladdonshistoryid = p_messagehistoryid and h.profileid = p_profileid and m.buttontype = p_buttontype;
    return next c1;
    open c2 for select r.* from reply_history_notes r
        where r.messagehistoryid = p_messagehistoryid and r.buttontype is not distinct from p_buttontype
        order by r.createddate, r.replyid;
    return next c2;
end
$$;

-- The contacts of the button (of the type), each with whether a reply to the message went to its email.
create function usp_getassociateusersformessagedetails(p_userid int, p_umid int, p_messagehistoryid int,
    p_buttontype varchar default null)
returns table (contactid int, firstname varchar, lastname varchar, emailid varchar, mobilenumber varchar,
    isreplied boolean) language sql as $$
    select c.contactid, c.firstname, c.lastname, c.emailid, c.mobilenumber,
        exists (select 1 from reply_history_notes r
                where r.messagehistoryid = p_messagehistoryid and r.buttontype is not distinct from p_buttontype
                  and lower(c.emailid) = any (string_to_array(lower(replace(coalesce(r.replyemailids, ''), ' ', '')), ',')))
    from call_index_contacts c join user_custom_modules m on m.usermoduleid = c.usermoduleid
    where c.usermoduleid = p_umid and m.buttontype = p_buttontype and c.isactive and not c.isdeleted
    order by c.firstname, c.lastname, c.contactid
$$;

create function usp_insert_replyhistorynotes(p_userid int, p_messagehistoryid int, p_issender boolean,
    p_notes varchar default null, p_replyemailids varchar default null, p_buttontype varchar default null)
returns void language sql as $$
    insert into reply_history_notes (messagehistoryid, buttontype, notes, replyemailids, userid, issender)
    values (p_messagehistoryid, p_buttontype, p_notes, p_replyemailids, p_userid, p_issender)
$$;

-- Files the message under the category (0: under none).
create function usp_assigncategorymessage(p_calladdonshistoryid int, p_categoryid int)
returns void language sql as $$
    update call_addons_history set categoryid = nullif(p_categoryid, 0) where calladdonshistoryid = p_calladdonshistoryid
$$;

-- The profile's messages of the archive state, of the comma-separated categories (none or '0': all), sent between the
-- dates where given, whose sender or text holds @searchText; newest first, with their category.
create function usp_getsmartconnectsearch(p_profileid int, p_isarchive boolean, p_categoryid varchar default null,
    p_startdate timestamp default null, p_enddate timestamp default null, p_searchtext varchar default null)
returns setof refcursor language plpgsql as $$
declare
    c1 refcursor;
begin
    open c1 for select h.*, c.categoryname
        from call_addons_history h left join smart_connect_categories c on c.categoryid = h.categoryid
        where h.profileid = p_profileid and h.isarchive = p_isarchive
          and (coalesce(p_categoryid, '') in ('', '0')
               or h.categoryid::text = any (string_to_array(replace(p_categoryid, ' ', ''), ',')))
          and (p_startdate is null or h.createddate >= p_startdate::date)
          and (p_enddate is null or h.createddate < p_enddate::date + 1)
          and (coalesce(p_searchtext, '') = ''
               or position(lower(p_searchtext) in lower(concat_ws(' ', h.name, h.emailid, h.mobilenumber, h.message))) > 0)
        order by h.createddate desc, h.calladdonshistoryid desc;
    return next c1;
end
$$;

-- The profile's messages counted by category: those of the archive state, or all of them where @GraphType is 1.
create function usp_getpiechartdataforsmartconnectmessages(p_profileid int, p_isarchive boolean, p_graphtype int default null)
returns table (categoryid int, categoryname varchar, messagecount int) language sql as $$
    select h.categoryid, coalesce(c.categoryname, 'Uncategorized'), count(*)::int
    from call_addons_history h left join smart_connect_categories c on c.categoryid = h.categoryid
    where h.profileid = p_profileid and (p_graphtype is not distinct from 1 or h.isarchive = p_isarchive)
    group by h.categoryid, c.categoryname
    order by 2
$$;

-- The profile's own categories of the button.
create function usp_getsmartconnectcategories(p_profileid int, p_usermoduleid int)
returns setof smart_connect_categories language sql as $$
    select * from smart_connect_categories
    where profileid = p_profileid and usermoduleid = p_usermoduleid
    order by categoryname, categoryid
$$;

-- The profile's active buttons, each with how many items (call add-ons and custom items) it holds.
create function usp_getamoduleitemscount(p_profileid int, p_userid int)
returns table (usermoduleid int, buttontype varchar, tabname varchar, itemscount int) language sql as $$
    select m.usermoduleid, m.buttontype, m.tabname,
        ((select count(*) from call_index_items i where i.usermoduleid = m.usermoduleid and not i.isdeleted)
         + (select count(*) from custom_items i where i.custommoduleid = m.usermoduleid))::int
    from user_custom_modules m
    where m.profileid = p_profileid and m.isactive
    order by m.orderno, m.usermoduleid
$$;

-- The contact who sent the message through a button of the type.
create function getcontactsbyhistoryid(p_historyid int, p_buttontype varchar default null)
returns setof call_index_contacts language sql as $$
    select c.* from call_addons_history h
        join user_custom_modules m on m.usermoduleid = h.usermoduleid
        join call_index_contacts c on c.contactid = h.contactid
    where h.calladdonshistoryid = p_historyid and m.buttontype = p_buttontype
$$;

-- The profile's active buttons of the type.
create function usp_checkingmoduleexists(p_profileid int, p_buttontype varchar default null)
returns setof user_custom_modules language sql as $$
    select * from user_custom_modules
    where profileid = p_profileid and buttontype = p_buttontype and isactive
    order by usermoduleid
$$;
