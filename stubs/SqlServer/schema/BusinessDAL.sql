-- Procedures of src/BusinessDAL.cs.

-- Saves a business profile: a new one where @ProfileID is 0, else the one it names; returns its id.
create function usp_managebusinessprofile1(p_profilename varchar, p_websitename varchar, p_email varchar,
    p_description varchar, p_address1 varchar, p_address2 varchar, p_city varchar, p_state varchar, p_country varchar,
    p_categories varchar, p_catlistvals varchar, p_zipcode varchar, p_phone1 varchar, p_searchcities varchar,
    p_searchstates varchar, p_status varchar, p_membership int, p_userid int, p_profileid int, p_isactive boolean,
    p_verificationtype varchar, p_id int)
returns table (profileid int) language plpgsql as $$
declare
    v_id int;
begin
    if p_profileid > 0 then
        update business_profiles b
        set profilename = p_profilename, websitename = p_websitename, email = p_email, description = p_description,
            address1 = p_address1, address2 = p_address2, city = p_city, state = p_state, country = p_country,
            categories = p_categories, catlistvals = p_catlistvals, zipcode = p_zipcode, phone1 = p_phone1,
            searchcities = p_searchcities, searchstates = p_searchstates, status = p_status, membership = p_membership,
            userid = p_userid, isactive = p_isactive, verificationtype = p_verificationtype
        where b.profileid = p_profileid
        returning b.profileid into v_id;
    else
        insert into business_profiles (profilename, websitename, email, description, address1, address2, city, state,
            country, categories, catlistvals, zipcode, phone1, searchcities, searchstates, status, membership, userid,
            isactive, verificationtype)
        values (p_profilename, p_websitename, p_email, p_description, p_address1, p_address2, p_city, p_state,
            p_country, p_categories, p_catlistvals, p_zipcode, p_phone1, p_searchcities, p_searchstates, p_status,
            p_membership, p_userid, p_isactive, p_verificationtype)
        returning business_profiles.profileid into v_id;
    end if;
    return query select v_id;
end
$$;
