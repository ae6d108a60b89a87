-- Procedures of src/BusinessDAL.BillingAndOrders.cs.

-- A parent profile: an active profile that has bought sub-apps (an order with requested sub-apps, paid by a
-- store transaction).
create function parent_profiles()
returns setof business_profiles language sql stable as $$
    select b.* from business_profiles b
    where b.isactive
      and exists (select 1 from order_details d join store_transactions t on t.suborderid = d.orderdetailsid
                  where d.profileid = b.profileid and coalesce(d.requestedsubapps, 0) > 0)
$$;

-- The parent profiles whose name holds the search string.
create function usp_getparentprofiles(p_searchstring varchar default '')
returns setof business_profiles language sql as $$
    select * from parent_profiles() b
    where position(lower(coalesce(p_searchstring, '')) in lower(coalesce(b.profilename, ''))) > 0
    order by b.profilename, b.profileid
$$;

-- 1 where a parent profile has the name, else 0.
create function usp_checkparentprofile(p_profilename varchar)
returns table (parentexists int) language sql as $$
    select count(*)::int from (select 1 from parent_profiles() b where lower(b.profilename) = lower(p_profilename) limit 1) x
$$;

-- Blocks (@BlockFlag) or unblocks the sending device on the profile's module; returns 1 where it is now blocked, else 0.
create function usp_blockunblockmessagesendersnew(p_deviceid varchar, p_profileid int, p_userid int,
    p_blockflag boolean, p_moduletype varchar)
returns table (isblocked int) language plpgsql as $$
begin
    if p_blockflag then
        insert into blocked_senders (profileid, deviceid, moduletype, userid)
        select p_profileid, p_deviceid, p_moduletype, p_userid
        where p_deviceid is not null and not exists (select 1 from blocked_senders s where s.profileid = p_profileid
            and s.deviceid = p_deviceid and s.moduletype is not distinct from p_moduletype);
    else
        delete from blocked_senders s
        where s.profileid = p_profileid and s.deviceid = p_deviceid and s.moduletype is not distinct from p_moduletype;
    end if;
    return query select count(*)::int from blocked_senders s
    where s.profileid = p_profileid and s.deviceid = p_deviceid and s.moduletype is not distinct from p_moduletype;
end
$$;

-- Blocks or unblocks the device that sent the message; 0 where the message is unknown.
create function usp_blockunblockmessagesenders(p_messageid int, p_blockflag boolean, p_userid int)
returns table (isblocked int) language sql as $$
    select coalesce((select b.isblocked from messages m,
        usp_blockunblockmessagesendersnew(m.deviceid, m.profileid, p_userid, p_blockflag, 'Messages') b
        where m.msg_id = p_messageid), 0)
$$;

-- Blocks or unblocks the sender of the smart connect message (a call add-on history row); 0 where it is unknown.
create function usp_blockunblocksmartconnectsenders(p_messageid int, p_blockflag boolean, p_userid int)
returns table (isblocked int) language sql as $$
    select coalesce((select b.isblocked from call_addons_history h,
        usp_blockunblockmessagesendersnew(h.uniqueid, h.profileid, p_userid, p_blockflag, 'SmartConnect') b
        where h.calladdonshistoryid = p_messageid), 0)
$$;

create function usp_getblockedsenders(p_profileid int)
returns setof refcursor language plpgsql as $$
declare
    c refcursor;
begin
    open c for select * from blocked_senders s where s.profileid = p_profileid order by s.createddate desc, s.id desc;
    return next c;
end
$$;

-- The time zones of the country, named or given by its code.
create function usp_gettimezonesbycountryname(p_countryname varchar)
returns setof time_zones language sql as $$
    select t.* from time_zones t
    where lower(t.countryname) = lower(p_countryname)
       or t.countryname in (select c.countrycode from countries c where lower(c.countryname) = lower(p_countryname))
    order by t.timezoneid
$$;

-- Sets the profile's time zone; returns the zone's name, no row where the profile or the zone is unknown.
create function usp_updatetimezoneid(p_profile_id int, p_timezone_id int)
returns table (timezonename varchar) language sql as $$
    with z as (select t.timezoneid, t.timezonename from time_zones t where t.timezoneid = p_timezone_id),
    u as (update business_profiles b set timezoneid = z.timezoneid from z where b.profileid = p_profile_id
          returning z.timezonename)
    select timezonename from u
$$;

-- Active profile subscriptions that end within the dates, with their profiles.
create function usp_getprofilesubcriptionsbydates(p_startdate timestamp, p_enddate timestamp)
returns table (orderid int, profileid int, userid int, profilename varchar, email varchar, period int,
    billamount numeric, startdate date, enddate date, isrecurring boolean) language sql as $$
    select o.orderid, o.profileid, o.userid, b.profilename, b.email, o.period, o.billamount, o.startdate, o.enddate,
        o.isrecurring
    from profile_orders o left join business_profiles b on b.profileid = o.profileid
    where o.isactive and o.enddate between p_startdate::date and p_enddate::date
    order by o.enddate, o.orderid
$$;

-- The app buttons the site gives every new profile.
create function usp_getdefaultprofiletabs(p_domainname varchar)
returns setof default_app_buttons language sql as $$
    select * from default_app_buttons where lower(domainname) = lower(p_domainname) and isdefault order by orderno
$$;

-- The profile's saved cards, the default first.
create function usp_getalternatecards(p_profileid int)
returns setof payment_cards language sql as $$
    select * from payment_cards where profileid = p_profileid order by isdefault desc, id desc
$$;

create function usp_getexistedpreferreddetails(p_preferredid int)
returns setof payment_cards language sql as $$
    select * from payment_cards where id = p_preferredid
$$;

-- Saves the card with its billing address; a default card makes the profile's other cards not default.
create function usp_insert_paymentcard_details(p_cc_number varchar, p_expiration_month int, p_expiration_year int,
    p_isdefault boolean, p_profileid int, p_suborderid int, p_paymentprofileid bigint, p_customersubscriptionid bigint,
    p_cc_cvv int, p_firtst_name varchar default null, p_lastname varchar default null, p_address1 varchar default null,
    p_address2 varchar default null, p_city varchar default null, p_state varchar default null,
    p_country varchar default null, p_zipcode varchar default null, p_card_type varchar default null)
returns void language plpgsql as $$
begin
    if p_isdefault then
        update payment_cards c set isdefault = false, modifieddate = now() where c.profileid = p_profileid and c.isdefault;
    end if;
    insert into payment_cards (profileid, suborderid, cc_number, expiration_month, expiration_year, card_type, isdefault,
        firstname, lastname, address1, address2, city, state, country, zipcode, paymentprofileid, customersubscriptionid)
    values (p_profileid, p_suborderid, p_cc_number, p_expiration_month, p_expiration_year, p_card_type, p_isdefault,
        p_firtst_name, p_lastname, p_address1, p_address2, p_city, p_state, p_country, p_zipcode, p_paymentprofileid,
        p_customersubscriptionid);
end
$$;

-- The card that paid the order (@ID, an order_details row).
create function usp_getpaymentcarddetails(p_id int)
returns setof payment_cards language sql as $$
    select * from payment_cards where suborderid = p_id order by id desc
$$;

-- Sets the billing name and address of the profile's default card.
create function usp_updatebillinginfo(p_profileid int, p_firstname varchar default null, p_lastname varchar default null,
    p_address1 varchar default null, p_address2 varchar default null, p_city varchar default null,
    p_state varchar default null, p_zipcode varchar default null)
returns void language sql as $$
    update payment_cards
    set firstname = p_firstname, lastname = p_lastname, address1 = p_address1, address2 = p_address2, city = p_city,
        state = p_state, zipcode = p_zipcode, modifieddate = now()
    where profileid = p_profileid and isdefault
$$;

-- Records the profile's request for a custom form; returns its id.
create function usp_insertrequestcustomforms(p_formtype varchar, p_profileid int, p_userid int,
    p_description varchar default null, p_remarks varchar default null)
returns table (rfpid int) language sql as $$
    insert into rfp_requests (profileid, userid, formtype, description, remarks)
    values (p_profileid, p_userid, p_formtype, p_description, p_remarks)
    returning rfpid
$$;

-- Records the profile's subscription for @Sub_Period months from today, inactive until its payment is confirmed;
-- returns the order's id. The CVV is not stored.
create function usp_insertusersubscription(p_profileid int, p_userid int, p_sub_period int, p_total_amount numeric,
    p_discount_amount numeric, p_billable_amount numeric, p_isrecurring boolean, p_cc_expire_month int,
    p_cc_expire_year int, p_address1 varchar default null, p_address2 varchar default null, p_city varchar default null,
    p_state varchar default null, p_zipcode varchar default null, p_country varchar default null,
    p_cc_number varchar default null, p_cc_firstname varchar default null, p_cc_lastname varchar default null,
    p_cc_cvv varchar default null, p_card_type varchar default null, p_discountcode varchar default null)
returns table (orderid int) language sql as $$
    insert into profile_orders (profileid, userid, price, disccode, discamount, totalamount, billamount, period,
        startdate, enddate, address1, address2, city, statename, zipcode, country, ccnumber, ccfirstname, cclastname,
        ccmonth, ccyear, ctype, isrecurring)
    values (p_profileid, p_userid, p_total_amount, p_discountcode, p_discount_amount, p_total_amount, p_billable_amount,
        p_sub_period, current_date, (current_date + make_interval(months => p_sub_period))::date, p_address1,
        p_address2, p_city, p_state, p_zipcode, p_country, p_cc_number, p_cc_firstname, p_cc_lastname,
        p_cc_expire_month, p_cc_expire_year, p_card_type, p_isrecurring)
    returning orderid
$$;

-- The store's active items of the category, of the product type where one is given.
create function usp_getstoreitems(p_category varchar, p_producttype varchar default null)
returns setof store_items language sql as $$
    select * from store_items
    where isactive and lower(category) = lower(p_category)
      and (p_producttype is null or p_producttype = '' or lower(producttype) = lower(p_producttype))
    order by orderno, itemid
$$;

create function usp_getpackagetypes(p_domainname varchar)
returns setof package_types language sql as $$
    select * from package_types where lower(domainname) = lower(p_domainname) order by orderno, packageid
$$;

-- Records the payment of an order (@SubOrderID); returns the transaction's id.
create function usp_insertstoretransactiondetails(p_profileid int, p_userid int, p_suborderid int,
    p_subscriptiontype int, p_discount numeric, p_billableamt numeric, p_totalamt numeric, p_cuserid int,
    p_subscrperiod int, p_expirationdate timestamp, p_requesttype int, p_subperiod int, p_paymentprofileid bigint,
    p_customersubscriptionid bigint, p_description varchar default null, p_discountcode varchar default null,
    p_cardnumber varchar default null, p_cardtype varchar default null, p_cardexpiration varchar default null,
    p_firstname varchar default null, p_lastname varchar default null, p_address1 varchar default null,
    p_address2 varchar default null, p_city varchar default null, p_state varchar default null,
    p_zipcode varchar default null, p_purchageorderno varchar default null, p_billingphone varchar default null,
    p_billingemail varchar default null, p_salescode varchar default null)
returns table (transactionid int) language sql as $$
    insert into store_transactions (profileid, userid, suborderid, subscriptiontype, discount, billableamt, totalamt,
        cuserid, subscrperiod, expirationdate, description, discountcode, cardnumber, cardtype, cardexpiration,
        firstname, lastname, address1, address2, city, state, zipcode, requesttype, subperiod, paymentprofileid,
        customersubscriptionid, purchageorderno, billingphone, billingemail, salescode)
    values (p_profileid, p_userid, p_suborderid, p_subscriptiontype, p_discount, p_billableamt, p_totalamt, p_cuserid,
        p_subscrperiod, p_expirationdate, p_description, p_discountcode, p_cardnumber, p_cardtype, p_cardexpiration,
        p_firstname, p_lastname, p_address1, p_address2, p_city, p_state, p_zipcode, p_requesttype, p_subperiod,
        p_paymentprofileid, p_customersubscriptionid, p_purchageorderno, p_billingphone, p_billingemail, p_salescode)
    returning transactionid
$$;

-- The affiliate invitation that brought the profile in (accepted by it, or sent under its lead code), with the
-- inviting business.
create function usp_getaffilatesinvitationdetailsbypid(p_pid int)
returns table (invitationid int, profileid int, receiveprofileid int, sendto varchar, uniqueid varchar,
    status varchar, createddate timestamp, profilename varchar, websitename varchar, email varchar, city varchar,
    state varchar, logopath varchar) language sql as $$
    select i.invitationid, i.profileid, i.receiveprofileid, i.sendto, i.uniqueid, i.status, i.createddate,
        b.profilename, b.websitename, b.email, b.city, b.state, b.logopath
    from affiliate_invitations i left join business_profiles b on b.profileid = i.profileid
    where i.receiveprofileid = p_pid
       or i.uniqueid = (select p.leadcode from business_profiles p where p.profileid = p_pid)
    order by i.invitationid desc
$$;

-- Records an ordered item; returns its id (the order's id).
create function usp_insertorderdetails(p_profileid int, p_userid int, p_subscriptiontype_id int, p_subscription_id int,
    p_total_amount numeric, p_discount_amount numeric, p_billable_amount numeric, p_created_date timestamp,
    p_create_user int, p_start_date timestamp, p_renewal_date timestamp, p_request_type int,
    p_subscription_period int, p_renewal_cost numeric, p_renewal_lifetime boolean, p_discount_code varchar default '',
    p_sub_sid int default null, p_requestedsubapps int default null, p_promocodeid int default null,
    p_salescode varchar default null, p_quantity int default 1, p_packageid int default null,
    p_parentorderdetailsid int default null)
returns table (orderdetailsid int) language sql as $$
    insert into order_details (profileid, userid, subscriptiontype_id, subscription_id, total_amount, discount_amount,
        billable_amount, created_date, create_user, start_date, renewal_date, request_type, sub_sid, requestedsubapps,
        subscription_period, discount_code, renewal_cost, renewal_lifetime, promocodeid, salescode, quantity,
        packageid, parentorderdetailsid)
    values (p_profileid, p_userid, p_subscriptiontype_id, p_subscription_id, p_total_amount, p_discount_amount,
        p_billable_amount, p_created_date, p_create_user, p_start_date, p_renewal_date, p_request_type, p_sub_sid,
        p_requestedsubapps, p_subscription_period, p_discount_code, p_renewal_cost, p_renewal_lifetime, p_promocodeid,
        p_salescode, coalesce(p_quantity, 1), p_packageid, p_parentorderdetailsid)
    returning orderdetailsid
$$;

create function usp_insertsmsaddons(p_profileid int, p_cuserid int, p_orderdetailsid int, p_smsquantity int,
    p_smstype varchar default null)
returns void language sql as $$
    insert into sms_addons (profileid, cuserid, orderdetailsid, smstype, smsquantity)
    values (p_profileid, p_cuserid, p_orderdetailsid, p_smstype, p_smsquantity)
$$;

create function usp_insertorderpayment(p_orderid int, p_paymentamount numeric, p_pendingamount numeric, p_userid int,
    p_chequeno varchar default null)
returns void language sql as $$
    insert into order_payments (orderid, paymentamount, pendingamount, chequeno, userid)
    values (p_orderid, p_paymentamount, p_pendingamount, p_chequeno, p_userid)
$$;

-- The ordered subscription (an order_details row), to repeat the purchase.
create function usp_getsubscriptionbyid(p_subscriptionid int)
returns setof order_details language sql as $$
    select * from order_details where orderdetailsid = p_subscriptionid
$$;

-- Marks the profile as having its branded app.
create function usp_updatebrandedapp(p_profileid int)
returns void language sql as $$
    update business_profiles set isbrandedapp = true where profileid = p_profileid and not isbrandedapp
$$;
