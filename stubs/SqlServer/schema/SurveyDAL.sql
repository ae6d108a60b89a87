-- Procedures of src/SurveyDAL.cs.

create function usp_getsurveytypes()
returns setof survey_types language sql as $$
    select * from survey_types order by surveytypeid
$$;

-- The question types of the survey type named @SType.
create function usp_getquestiontypes(p_stype varchar)
returns setof question_types language sql as $$
    select * from question_types where stype = p_stype order by questiontypeid
$$;

-- Saves a survey: a new one where @SurveyID is 0, else the one it names (no row if there is none); returns its id.
-- @UserID is the owner, @CUserId the user who saves it.
create function usp_insert_update_suvery(p_surveyid int, p_profileid int, p_userid int, p_name varchar,
    p_surveytypeid int, p_isprivate boolean, p_ispublished boolean, p_cuserid int, p_expiration_date timestamp,
    p_publish_date timestamp, p_published_by int, p_description varchar default null, p_thanksemsg varchar default null)
returns table (surveyid int) language plpgsql as $$
begin
    if p_surveyid > 0 then
        return query
        update surveys s
        set profileid = p_profileid, userid = p_userid, name = p_name, description = p_description,
            surveytypeid = p_surveytypeid, thanksemsg = p_thanksemsg, expiration_date = p_expiration_date,
            isprivate = p_isprivate, publish_date = p_publish_date, published_by = p_published_by,
            ispublished = p_ispublished, modifieduserid = p_cuserid, modifieddate = now()
        where s.surveyid = p_surveyid
        returning s.surveyid;
    else
        return query
        insert into surveys as s (profileid, userid, name, description, surveytypeid, thanksemsg, expiration_date,
            isprivate, publish_date, published_by, ispublished, createduserid)
        values (p_profileid, p_userid, p_name, p_description, p_surveytypeid, p_thanksemsg, p_expiration_date,
            p_isprivate, p_publish_date, p_published_by, p_ispublished, p_cuserid)
        returning s.surveyid;
    end if;
end
$$;

create function usp_getsurveydetails(p_surveyid int)
returns setof surveys language sql as $$
    select * from surveys where surveyid = p_surveyid
$$;

-- The profile's surveys, newest first, with their type's name and their number of questions.
create function usp_getmangesurveys(p_profileid int)
returns table (surveyid int, profileid int, userid int, name varchar, description text, surveytypeid int,
    surveytypename varchar, isprivate boolean, expiration_date timestamp, publish_date timestamp, ispublished boolean,
    orderno int, createddate timestamp, questionscount int)
language sql as $$
    select s.surveyid, s.profileid, s.userid, s.name, s.description, s.surveytypeid, t.surveytypename, s.isprivate,
        s.expiration_date, s.publish_date, s.ispublished, s.orderno, s.createddate,
        (select count(*)::int from survey_questions q where q.surveyid = s.surveyid)
    from surveys s left join survey_types t on t.surveytypeid = s.surveytypeid
    where s.profileid = p_profileid
    order by s.surveyid desc
$$;

-- Removes the survey with its questions, their options and the answers to it.
create function usp_deletesurvey(p_surveyid int)
returns void language sql as $$
    delete from survey_answers where surveyid = p_surveyid;
    delete from question_options where question_id in (select question_id from survey_questions where surveyid = p_surveyid);
    delete from survey_questions where surveyid = p_surveyid;
    delete from surveys where surveyid = p_surveyid;
$$;

-- The most questions that the types of the profile's surveys allow; no row where the profile has no survey.
create function usp_getsurveytypemaxquestions(p_pid int)
returns table (maxquestions int) language sql as $$
    select max(t.maxquestions) from surveys s join survey_types t on t.surveytypeid = s.surveytypeid
    where s.profileid = p_pid
    having count(*) > 0
$$;

-- Saves a question: a new one where @Question_ID is 0, else the one it names (no row if there is none); returns its id.
create function usp_insert_update_question(p_question_id int, p_questiontext varchar, p_questiontype int,
    p_surveyid int, p_userid int, p_isrequired boolean, p_answers_checkcount int, p_error_message varchar default null,
    p_answers_checktype varchar default null)
returns table (question_id int) language plpgsql as $$
begin
    if p_question_id > 0 then
        return query
        update survey_questions q
        set questiontext = p_questiontext, questiontype = p_questiontype, surveyid = p_surveyid, userid = p_userid,
            isrequired = p_isrequired, error_message = p_error_message, answers_checktype = p_answers_checktype,
            answers_checkcount = p_answers_checkcount, modifieddate = now()
        where q.question_id = p_question_id
        returning q.question_id;
    else
        return query
        insert into survey_questions as q (surveyid, questiontext, questiontype, userid, isrequired, error_message,
            answers_checktype, answers_checkcount)
        values (p_surveyid, p_questiontext, p_questiontype, p_userid, p_isrequired, p_error_message,
            p_answers_checktype, p_answers_checkcount)
        returning q.question_id;
    end if;
end
$$;

-- Copies the survey alone (unpublished, under the new name, owned by @Sender_UserID); returns the copy's id.
-- Its questions and options follow through usp_copysurveyquestionsbysurveyid and usp_copyquestionsoptions.
create function usp_copymanagesurveys(p_sender_userid int, p_surveyid int, p_surveyname varchar)
returns table (surveyid int) language sql as $$
    insert into surveys (profileid, userid, name, description, surveytypeid, thanksemsg, expiration_date, isprivate,
        createduserid)
    select s.profileid, p_sender_userid, p_surveyname, s.description, s.surveytypeid, s.thanksemsg, s.expiration_date,
        s.isprivate, p_sender_userid
    from surveys s where s.surveyid = p_surveyid
    returning surveyid
$$;

create function usp_delete_questionoptions(p_question_id int)
returns void language sql as $$
    delete from question_options where question_id = p_question_id
$$;

-- Copies the options of question @Question_ID of survey @SurveyID to question @CopyQuestion_ID of survey @InsertedSurveyID.
create function usp_copyquestionsoptions(p_userid int, p_insertedsurveyid int, p_surveyid int, p_question_id int,
    p_copyquestion_id int)
returns void language sql as $$
    insert into question_options (question_id, surveyid, answer_option, order_no, userid)
    select p_copyquestion_id, p_insertedsurveyid, o.answer_option, o.order_no, p_userid
    from question_options o
    where o.question_id = p_question_id and o.surveyid = p_surveyid
    order by o.order_no, o.optionid
$$;

create function usp_insert_questionoptions(p_question_id int, p_surveyid int, p_answer_option varchar, p_order_no int,
    p_userid int)
returns void language sql as $$
    insert into question_options (question_id, surveyid, answer_option, order_no, userid)
    values (p_question_id, p_surveyid, p_answer_option, p_order_no, p_userid)
$$;

-- The survey's questions in the order they were added, with their type's name.
create function usp_getquestionsbysurveyid(p_surveyid int)
returns table (question_id int, surveyid int, questiontext text, questiontype int, questiontypename varchar,
    isrequired boolean, error_message varchar, answers_checktype varchar, answers_checkcount int)
language sql as $$
    select q.question_id, q.surveyid, q.questiontext, q.questiontype, t.questiontypename, q.isrequired,
        q.error_message, q.answers_checktype, q.answers_checkcount
    from survey_questions q left join question_types t on t.questiontypeid = q.questiontype
    where q.surveyid = p_surveyid
    order by q.question_id
$$;

-- Copies the questions of survey @SurveyID to survey @InsertedSurveyID (owned by its owner); a row a question:
-- the question copied and its copy.
create function usp_copysurveyquestionsbysurveyid(p_surveyid int, p_insertedsurveyid int)
returns table (question_id int, copyquestion_id int) language plpgsql as $$
declare
    r survey_questions;
    v_userid int := (select s.userid from surveys s where s.surveyid = p_insertedsurveyid);
begin
    for r in select * from survey_questions q where q.surveyid = p_surveyid order by q.question_id loop
        question_id := r.question_id;
        insert into survey_questions as q (surveyid, questiontext, questiontype, userid, isrequired, error_message,
            answers_checktype, answers_checkcount)
        values (p_insertedsurveyid, r.questiontext, r.questiontype, v_userid, r.isrequired, r.error_message,
            r.answers_checktype, r.answers_checkcount)
        returning q.question_id into copyquestion_id;
        return next;
    end loop;
end
$$;

create function usp_getquestionoptionsbyquestionid(p_questionid int)
returns setof question_options language sql as $$
    select * from question_options where question_id = p_questionid order by order_no, optionid
$$;

-- The answers to a question: for a 'Text' question each answer's text, else each option with the number of answers
-- that chose it.
create function usp_getsurveyanswersbyqid(p_questionid int, p_questiontype varchar default '')
returns table (optionid int, answer_option varchar, order_no int, answerscount int, answer_text text)
language plpgsql as $$
begin
    if p_questiontype = 'Text' then
        return query
        select null::int, null::varchar, null::int, null::int, a.answer_text
        from survey_answers a where a.question_id = p_questionid order by a.answerid;
    else
        return query
        select o.optionid, o.answer_option, o.order_no,
            (select count(*)::int from survey_answers a where a.optionid = o.optionid), null::text
        from question_options o where o.question_id = p_questionid order by o.order_no, o.optionid;
    end if;
end
$$;

create function usp_getanswersbyoptionid(p_optionid int)
returns setof survey_answers language sql as $$
    select * from survey_answers where optionid = p_optionid order by answerid
$$;

-- Copies the survey with its questions and their options (unpublished, under the new name, owned by @UserID);
-- returns the copy's id, no row where there is no such survey.
create function usp_copysurvey(p_userid int, p_createduserid int, p_oldsurveyid int, p_newsurveyname varchar)
returns table (surveyid int) language plpgsql as $$
declare
    v_id int;
    r record;
begin
    insert into surveys as n (profileid, userid, name, description, surveytypeid, thanksemsg, expiration_date,
        isprivate, createduserid)
    select s.profileid, p_userid, p_newsurveyname, s.description, s.surveytypeid, s.thanksemsg, s.expiration_date,
        s.isprivate, p_createduserid
    from surveys s where s.surveyid = p_oldsurveyid
    returning n.surveyid into v_id;
    if v_id is null then
        return;
    end if;
    for r in select * from usp_copysurveyquestionsbysurveyid(p_oldsurveyid, v_id) loop
        perform usp_copyquestionsoptions(p_userid, v_id, p_oldsurveyid, r.question_id, r.copyquestion_id);
    end loop;
    return query select v_id;
end
$$;

-- For each question of the survey, the respondents (devices) who answered it and those who answered the survey but
-- skipped it.
create function usp_getanswersskipcount(p_sid int)
returns table (question_id int, questiontext text, answeredcount int, skippedcount int) language sql as $$
    select q.question_id, q.questiontext, count(distinct a.deviceid)::int,
        ((select count(distinct r.deviceid) from survey_answers r where r.surveyid = p_sid)
            - count(distinct a.deviceid))::int
    from survey_questions q left join survey_answers a on a.question_id = q.question_id
    where q.surveyid = p_sid
    group by q.question_id, q.questiontext
    order by q.question_id
$$;

-- Removes the question with its options and the answers to it.
create function usp_deletequestion(p_qid int)
returns void language sql as $$
    delete from survey_answers where question_id = p_qid;
    delete from question_options where question_id = p_qid;
    delete from survey_questions where question_id = p_qid;
$$;

-- @Flag publishes the survey (live now where @IsPublished, else due at @PublishDate) or, where false, unpublishes it.
create function usp_survey_publish_unpublish(p_flag boolean, p_userid int, p_modifieduserid int, p_sid int,
    p_ispublished boolean, p_publishdate timestamp)
returns void language sql as $$
    update surveys
    set ispublished = p_flag and p_ispublished,
        publish_date = case when p_flag then p_publishdate end,
        published_by = case when p_flag then p_userid end,
        modifieduserid = p_modifieduserid, modifieddate = now()
    where surveyid = p_sid
$$;

-- For each device type, the devices that have answered the profile's surveys.
create function usp_devicecountbypid(p_pid int)
returns table (devicetype varchar, devicecount int) language sql as $$
    select a.devicetype, count(distinct a.deviceid)::int
    from survey_answers a join surveys s on s.surveyid = a.surveyid
    where s.profileid = p_pid
    group by a.devicetype
    order by a.devicetype
$$;

-- The number of respondents (devices) who have answered the survey.
create function usp_getsurveyanswerscount(p_surveyid int)
returns table (answerscount int) language sql as $$
    select count(distinct deviceid)::int from survey_answers where surveyid = p_surveyid
$$;

-- The number of respondents (devices) who have answered every question of the survey.
create function usp_getcompletedanswerscountbysurveyid(p_surveyid int)
returns table (completedcount int) language sql as $$
    select count(*)::int from (
        select a.deviceid from survey_answers a join survey_questions q on q.question_id = a.question_id
        where a.surveyid = p_surveyid and a.deviceid is not null
        group by a.deviceid
        having count(distinct a.question_id) = (select count(*) from survey_questions q where q.surveyid = p_surveyid)
    ) c
$$;

-- The user's surveys in their order.
create function usp_getsurveys(p_userid int)
returns setof surveys language sql as $$
    select * from surveys where userid = p_userid order by orderno, surveyid
$$;

-- Sets the place of survey @SurveyID in the list of its owner, user @ID.
create function usp_updatesurveysorder(p_surveyid int, p_orderno int, p_id int)
returns void language sql as $$
    update surveys set orderno = p_orderno where surveyid = p_surveyid and userid = p_id
$$;
