-- PostgreSQL schema of the SMEV 3 message store and the settings the SMEV domain objects read.
-- Stored procedures are functions in schema dbo whose arguments are named "v_" plus the
-- parameter name the code passes (lower case); output parameters are OUT/INOUT arguments.
-- Message states are the numbers of Smev3State; info types are stored as Smev3InfoType names.
-- Run it once in an empty database: psql -d DB -f smev.sql

create schema if not exists dbo;

-- Some queries name the tables without the schema.
do $$ begin execute format('alter database %I set search_path = dbo, public', current_database()); end $$;
set search_path = dbo, public;

-- Settings ---------------------------------------------------------------------------------------

-- A setting value per object code, property code and user (-1: common to all users).
create table dbo.sys_obj_settings
(
    obj_code  text    not null,
    prop_code text    not null,
    user_id   integer not null default -1,
    value     text,
    primary key (obj_code, prop_code, user_id)
);

-- The user's own value, else the common one. A null or negative user reads the common value.
create function dbo.get_val(v_cobj text, v_cprop text, v_nuser integer default -1) returns text
language sql stable as $$
    select s.value
    from dbo.sys_obj_settings as s
    where s.obj_code = v_cobj and s.prop_code = v_cprop
      and s.user_id in (-1, coalesce(v_nuser, -1))
    order by s.user_id desc
    limit 1;
$$;

-- The value as a case number (0 when not set).
create function dbo.get_val_case(v_cobj text, v_cprop text, v_nuser integer default -1) returns integer
language sql stable as $$
    select coalesce(nullif(dbo.get_val(v_cobj, v_cprop, v_nuser), '')::integer, 0);
$$;

create function dbo.set_val(v_cobj text, v_cprop text, v_value text, v_nuser integer default -1) returns void
language sql as $$
    insert into dbo.sys_obj_settings (obj_code, prop_code, user_id, value)
    values (v_cobj, v_cprop, coalesce(v_nuser, -1), v_value)
    on conflict (obj_code, prop_code, user_id) do update set value = excluded.value;
$$;

-- Key id of the current user's signing certificate, kept as setting NASTR_SMEV/USER_KEY_ID.
create function dbo.getuserkeyid(v_user integer) returns text
language sql stable as $$
    select dbo.get_val('NASTR_SMEV', 'USER_KEY_ID', v_user);
$$;

-- Lists handed to procedures under a row id (RID), deleted after the call.
create table dbo.sys_links
(
    rid  uuid not null,
    link text
);

create table dbo.sys_values
(
    rid   uuid not null,
    name  text,
    value text
);

-- Dictionary links chosen for an object setting.
create table dbo.sys_obj_settings_links
(
    obj_code  text    not null,
    prop_code text    not null,
    dict_code text,
    user_id   integer not null,
    link      text    not null
);

-- Messages ---------------------------------------------------------------------------------------

-- One link space for all messages, so a link names one message and its attachments.
create sequence dbo.smev_3_link_seq;

create table dbo.smev_3_out_request
(
    link                    integer primary key default nextval('dbo.smev_3_link_seq'),
    info_type               text,
    env_type                integer,
    message_id              uuid,
    reference_message_id    uuid,
    transaction_code        text,
    node_id                 text,
    eol                     timestamptz,
    message_primary_content text,
    is_test_message         integer not null default 0,
    link_data_group         integer,
    last_state              integer not null default 1,
    create_date             timestamptz not null default now()
);

create table dbo.smev_3_in_request
(
    link                    integer primary key default nextval('dbo.smev_3_link_seq'),
    env_type                integer,
    message_id              uuid,
    reference_message_id    uuid,
    transaction_code        text,
    node_id                 text,
    eol                     timestamptz,
    message_primary_content text,
    is_test_message         integer not null default 0,
    reply_to                text,
    ack                     boolean,
    info_type               text,
    last_state              integer not null default 1,
    received_request_date   timestamptz not null default now()
);

create table dbo.smev_3_out_response
(
    link                    integer primary key default nextval('dbo.smev_3_link_seq'),
    link_in_request         integer references dbo.smev_3_in_request (link),
    response_type           integer,
    message_id              uuid,
    message_primary_content text,
    rejection_code          text,
    rejection_description   text,
    status_code             text,
    status_description      text,
    status_parameter        text,
    info_type               text,
    last_state              integer not null default 1,
    create_date             timestamptz not null default now()
);

create table dbo.smev_3_in_response
(
    link                      integer primary key default nextval('dbo.smev_3_link_seq'),
    env_type                  integer,
    response_type             integer,
    message_id                uuid,
    original_message_id       uuid,
    original_transaction_code text,
    reference_message_id      uuid,
    message_primary_content   text,
    rejection_code            text,
    rejection_description     text,
    status_code               integer,
    status_description        text,
    status_parameter          text,
    aps_original_message_id   uuid,
    aps_status_category       text,
    aps_status_details        text,
    aps_fault_code            text,
    aps_fault_description     text,
    link_out_request          integer references dbo.smev_3_out_request (link),
    link_out_response         integer references dbo.smev_3_out_response (link),
    ack                       boolean,
    info_type                 text,
    last_state                integer not null default 1,
    received_response_date    timestamptz not null default now()
);

-- Every state a message went through.
create table dbo.smev_3_state_history
(
    link       integer not null,
    state      integer not null,
    message    text,
    note       text,
    state_date timestamptz not null default now()
);

create table dbo.smev3_attachment
(
    link      serial primary key,
    row_guid  uuid not null default gen_random_uuid(),
    link_up   integer not null,
    uuid      uuid,
    name      text,
    data      bytea not null default ''::bytea
);

create index smev3_attachment_link_up on dbo.smev3_attachment (link_up);

-- Saving ----------------------------------------------------------------------------------------

-- Stores a new outgoing request (link null or not above 0) or updates the given one.
create function dbo.smev3_out_request_save(inout v_link integer, v_infotype text, v_envtype integer,
    v_referencemessageid uuid, v_transactioncode text, v_nodeid text, v_eol timestamptz,
    v_messageprimarycontent text, v_istestmessage integer, v_linkdatagroup integer)
language plpgsql as $$
begin
    if coalesce(v_link, 0) <= 0 then
        insert into dbo.smev_3_out_request (info_type, env_type, reference_message_id, transaction_code, node_id, eol,
            message_primary_content, is_test_message, link_data_group)
        values (v_infotype, v_envtype, v_referencemessageid, v_transactioncode, v_nodeid, v_eol,
            v_messageprimarycontent, coalesce(v_istestmessage, 0), v_linkdatagroup)
        returning link into v_link;
    else
        update dbo.smev_3_out_request
        set info_type = v_infotype, env_type = v_envtype, reference_message_id = v_referencemessageid,
            transaction_code = v_transactioncode, node_id = v_nodeid, eol = v_eol,
            message_primary_content = v_messageprimarycontent, is_test_message = coalesce(v_istestmessage, 0),
            link_data_group = v_linkdatagroup
        where link = v_link;
    end if;
end;
$$;

-- Stores a new outgoing response to an incoming request, or updates the given one.
create function dbo.smev3_out_response_save(inout v_link integer, v_linkinrequest integer, v_responsetype integer,
    v_messageprimarycontent text, v_rejectioncode text, v_rejectiondescription text,
    v_statuscode text, v_statusdescription text, v_statusparameter text)
language plpgsql as $$
begin
    if coalesce(v_link, 0) <= 0 then
        insert into dbo.smev_3_out_response (link_in_request, response_type, message_primary_content, rejection_code,
            rejection_description, status_code, status_description, status_parameter, info_type)
        values (v_linkinrequest, v_responsetype, v_messageprimarycontent, v_rejectioncode,
            v_rejectiondescription, v_statuscode, v_statusdescription, v_statusparameter,
            (select r.info_type from dbo.smev_3_in_request as r where r.link = v_linkinrequest))
        returning link into v_link;
    else
        update dbo.smev_3_out_response
        set link_in_request = v_linkinrequest, response_type = v_responsetype,
            message_primary_content = v_messageprimarycontent, rejection_code = v_rejectioncode,
            rejection_description = v_rejectiondescription, status_code = v_statuscode,
            status_description = v_statusdescription, status_parameter = v_statusparameter
        where link = v_link;
    end if;
end;
$$;

create function dbo.smev3_in_request_save(inout v_link integer, v_envtype integer, v_messageid uuid,
    v_referencemessageid uuid, v_transactioncode text, v_nodeid text, v_eol timestamptz,
    v_messageprimarycontent text, v_istestmessage integer, v_replyto text)
language plpgsql as $$
begin
    insert into dbo.smev_3_in_request (env_type, message_id, reference_message_id, transaction_code, node_id, eol,
        message_primary_content, is_test_message, reply_to)
    values (v_envtype, v_messageid, v_referencemessageid, v_transactioncode, v_nodeid, v_eol,
        v_messageprimarycontent, coalesce(v_istestmessage, 0), v_replyto)
    returning link into v_link;
end;
$$;

-- Stores an incoming response and finds the outgoing request or response it answers by the
-- original message id (the status one for an APS status).
create function dbo.smev3_in_response_save(inout v_link integer, v_envtype integer, v_responsetype integer,
    v_messageid uuid, v_originalmessageid uuid, v_originaltransactioncode text, v_referencemessageid uuid,
    v_messageprimarycontent text, v_rejectioncode text, v_rejectiondescription text,
    v_statuscode integer, v_statusdescription text, v_statusparameter text,
    v_apsoriginalmessageid uuid, v_apsstatuscategory text, v_apsstatusdetails text,
    v_apsfaultcode text, v_apsfaultdescription text,
    out v_linkoutrequest integer, out v_linkoutresponse integer)
language plpgsql as $$
declare
    v_original uuid := coalesce(v_originalmessageid, v_apsoriginalmessageid);
begin
    select r.link into v_linkoutrequest from dbo.smev_3_out_request as r where r.message_id = v_original;
    select r.link into v_linkoutresponse from dbo.smev_3_out_response as r where r.message_id = v_original;

    insert into dbo.smev_3_in_response (env_type, response_type, message_id, original_message_id,
        original_transaction_code, reference_message_id, message_primary_content, rejection_code,
        rejection_description, status_code, status_description, status_parameter, aps_original_message_id,
        aps_status_category, aps_status_details, aps_fault_code, aps_fault_description,
        link_out_request, link_out_response)
    values (v_envtype, v_responsetype, v_messageid, v_originalmessageid,
        v_originaltransactioncode, v_referencemessageid, v_messageprimarycontent, v_rejectioncode,
        v_rejectiondescription, v_statuscode, v_statusdescription, v_statusparameter, v_apsoriginalmessageid,
        v_apsstatuscategory, v_apsstatusdetails, v_apsfaultcode, v_apsfaultdescription,
        v_linkoutrequest, v_linkoutresponse)
    returning link into v_link;
end;
$$;

-- Attachments: mode 1 inserts (returning the link), 2 appends data to the given link,
-- 3 returns the hash of the stored data.
create function dbo.smev3_attachment_save(v_mode integer, inout v_link integer default null,
    v_linkup integer default null, v_uuid uuid default null, v_name text default null, v_data bytea default null,
    out hash_type text, out hash bytea)
language plpgsql as $$
begin
    if v_mode = 1 then
        insert into dbo.smev3_attachment (link_up, uuid, name, data)
        values (v_linkup, v_uuid, v_name, coalesce(v_data, ''::bytea))
        returning link into v_link;
    elsif v_mode = 2 then
        update dbo.smev3_attachment set data = data || coalesce(v_data, ''::bytea) where link = v_link;
    elsif v_mode = 3 then
        select 'SHA512', sha512(a.data) into hash_type, hash from dbo.smev3_attachment as a where a.link = v_link;
    else
        raise exception 'Unknown attachment save mode %', v_mode;
    end if;
end;
$$;

create function dbo.smev3_attachment_get(v_linkup integer)
returns table (link integer, row_guid uuid, link_up integer, uuid uuid, name text, data bytea)
language sql stable as $$
    select a.link, a.row_guid, a.link_up, a.uuid, a.name, a.data
    from dbo.smev3_attachment as a
    where a.link_up = v_linkup
    order by a.link;
$$;

-- State and marks ---------------------------------------------------------------------------------

create function dbo.smev3_set_state(v_link integer, v_state integer, v_message text default null, v_note text default null)
returns void
language plpgsql as $$
begin
    update dbo.smev_3_out_request set last_state = v_state where link = v_link;
    update dbo.smev_3_out_response set last_state = v_state where link = v_link;
    update dbo.smev_3_in_request set last_state = v_state where link = v_link;
    update dbo.smev_3_in_response set last_state = v_state where link = v_link;
    insert into dbo.smev_3_state_history (link, state, message, note) values (v_link, v_state, v_message, v_note);
end;
$$;

create function dbo.smev3_set_info_type(v_link integer, v_infotype text) returns void
language plpgsql as $$
begin
    update dbo.smev_3_out_request set info_type = v_infotype where link = v_link;
    update dbo.smev_3_out_response set info_type = v_infotype where link = v_link;
    update dbo.smev_3_in_request set info_type = v_infotype where link = v_link;
    update dbo.smev_3_in_response set info_type = v_infotype where link = v_link;
end;
$$;

-- Sets the message id of an outgoing request or response; returns the id before and after.
create function dbo.smev3_set_message_id(v_link integer, v_messageid uuid,
    out v_messageidold uuid, out v_messageidnew uuid)
language plpgsql as $$
begin
    select m.message_id into v_messageidold
    from (select r.message_id from dbo.smev_3_out_request as r where r.link = v_link
          union all
          select r.message_id from dbo.smev_3_out_response as r where r.link = v_link) as m;
    update dbo.smev_3_out_request set message_id = v_messageid where link = v_link;
    update dbo.smev_3_out_response set message_id = v_messageid where link = v_link;
    select m.message_id into v_messageidnew
    from (select r.message_id from dbo.smev_3_out_request as r where r.link = v_link
          union all
          select r.message_id from dbo.smev_3_out_response as r where r.link = v_link) as m;
end;
$$;

create function dbo.smev3_set_ack(v_link integer, v_ack boolean) returns void
language plpgsql as $$
begin
    update dbo.smev_3_in_request set ack = v_ack where link = v_link;
    update dbo.smev_3_in_response set ack = v_ack where link = v_link;
end;
$$;

-- Queues ------------------------------------------------------------------------------------------

-- The oldest outgoing request of the environment waiting to be sent (state NotSend = 6).
create function dbo.smev3_get_request_to_send(v_envtype integer)
returns table (link integer, env_type integer, message_id uuid, reference_message_id uuid, transaction_code text,
    node_id text, eol timestamptz, message_primary_content text, is_test_message boolean)
language sql stable as $$
    select r.link, r.env_type, r.message_id, r.reference_message_id, r.transaction_code,
        r.node_id, r.eol, r.message_primary_content, r.is_test_message <> 0
    from dbo.smev_3_out_request as r
    where r.last_state = 6 and r.env_type = v_envtype
    order by r.link
    limit 1;
$$;

-- The oldest outgoing response waiting to be sent (state NotSend = 6) to a request received in
-- the environment; it goes to the request's ReplyTo.
create function dbo.smev3_get_response_to_send(v_envtype integer)
returns table (link integer, env_type integer, "to" text, message_id uuid, response_type integer,
    message_primary_content text, rejection_code text, rejection_description text, status_code integer,
    status_description text, status_parameter text)
language sql stable as $$
    select r.link, q.env_type, q.reply_to, r.message_id, r.response_type,
        r.message_primary_content, r.rejection_code, r.rejection_description, nullif(r.status_code, '')::integer,
        r.status_description, r.status_parameter
    from dbo.smev_3_out_response as r
    inner join dbo.smev_3_in_request as q on (q.link = r.link_in_request)
    where r.last_state = 6 and q.env_type = v_envtype
    order by r.link
    limit 1;
$$;

-- The given incoming message, or the oldest one queued for processing (state ToProcessing = 2),
-- which is marked InProcessing (3). Type 3 is a request, 4 a response.
create function dbo.smev3_get_msg_to_processing(v_link integer default null)
returns table (link integer, type integer, message_primary_content text, original_message_id uuid,
    response_type integer, rejection_code text, rejection_description text, status_code integer,
    status_description text, status_parameter text, aps_original_message_id uuid, aps_status_category text,
    aps_status_details text, aps_fault_code text, aps_fault_description text,
    link_out_request integer, out_request_info_type_code text, link_out_response integer, out_response_info_type_code text)
language plpgsql as $$
declare
    v_pick integer := v_link;
begin
    if v_pick is null then
        select m.link into v_pick
        from (select q.link from dbo.smev_3_in_request as q where q.last_state = 2
              union all
              select p.link from dbo.smev_3_in_response as p where p.last_state = 2) as m
        order by m.link
        limit 1;
        if v_pick is null then
            return;
        end if;
        perform dbo.smev3_set_state(v_pick, 3, null, null);
    end if;

    return query
    select q.link, 3, q.message_primary_content, null::uuid, null::integer, null::text, null::text, null::integer,
        null::text, null::text, null::uuid, null::text, null::text, null::text, null::text,
        null::integer, null::text, null::integer, null::text
    from dbo.smev_3_in_request as q
    where q.link = v_pick
    union all
    select p.link, 4, p.message_primary_content, p.original_message_id, p.response_type, p.rejection_code,
        p.rejection_description, p.status_code, p.status_description, p.status_parameter,
        p.aps_original_message_id, p.aps_status_category, p.aps_status_details, p.aps_fault_code,
        p.aps_fault_description, p.link_out_request, orq.info_type, p.link_out_response, ors.info_type
    from dbo.smev_3_in_response as p
    left join dbo.smev_3_out_request as orq on (orq.link = p.link_out_request)
    left join dbo.smev_3_out_response as ors on (ors.link = p.link_out_response)
    where p.link = v_pick;
end;
$$;

-- Content of responses ------------------------------------------------------------------------------

-- MVD place registration responses: the head (person and document) and its registration addresses.
create table dbo.mvd_place_reg_head
(
    link_in_resp      integer not null,
    reg_adr_type_code text,
    reg_adr_type      integer,
    not_found_reg     boolean,
    fm                text,
    im                text,
    ot                text,
    birth_date        timestamp,
    doc_type          integer,
    doc_ser           text,
    doc_num           text,
    doc_issue_date    timestamp
);

create table dbo.mvd_place_reg_adr
(
    link         serial primary key,
    link_up      integer not null,
    row_guid     uuid,
    from_dt      timestamp,
    to_dt        timestamp,
    adress_guid  text,
    full_address text,
    parsed_kladr boolean not null default false,
    link_person  integer,
    link_reg     integer,
    link_adr     integer,
    link_country integer,
    link_index   integer,
    link_region  integer,
    link_rayon   integer,
    link_city    integer,
    link_npunkt  integer,
    link_street  integer,
    house        text,
    corp         text,
    flat         text,
    room         text
);

-- Saves a place registration response from the caller's temp tables tmp_place_reg_head and
-- tmp_place_reg_adr (rows of the response v_linkinresp).
create function dbo.MvdPlaceRegistrationResponseSave(v_linkinresp integer) returns void
language plpgsql as $$
begin
    insert into dbo.mvd_place_reg_head (link_in_resp, reg_adr_type_code, reg_adr_type, not_found_reg, fm, im, ot,
        birth_date, doc_type, doc_ser, doc_num, doc_issue_date)
    select h.link_in_resp, h.reg_adr_type_code, h.reg_adr_type, h.not_found_reg, h.fm, h.im, h.ot,
        h.birth_date, h.doc_type, h.doc_ser, h.doc_num, h.doc_issue_date
    from tmp_place_reg_head as h
    where h.link_in_resp = v_linkinresp;

    insert into dbo.mvd_place_reg_adr (link_up, row_guid, from_dt, to_dt, adress_guid, full_address, parsed_kladr,
        link_person, link_reg, link_adr, link_country, link_index, link_region, link_rayon, link_city, link_npunkt,
        link_street, house, corp, flat, room)
    select a.link_up, a.row_guid, a.from_dt, a.to_dt, a.adress_guid, a.full_address, coalesce(a.parsed_kladr, false),
        a.link_person, a.link_reg, a.link_adr, a.link_country, a.link_index, a.link_region, a.link_rayon, a.link_city,
        a.link_npunkt, a.link_street, a.house, a.corp, a.flat, a.room
    from tmp_place_reg_adr as a
    where a.link_up = v_linkinresp;
end;
$$;

-- ZAGS responses (birth, marriage, divorce, death, name change, paternity, record existence): the head
-- and one row per document of the request.
create table dbo.zags_inf_response
(
    link_in_resp integer not null,
    req_id       text,
    data_date    timestamp,
    doc_count    integer,
    ags_type     integer
);

create table dbo.zags_inf_response_data
(
    link_in_resp integer not null,
    doc_id       text,
    result_code  integer
);

-- Saves a ZAGS response from the caller's temp tables tmp_zags_inf_response and
-- tmp_zags_inf_response_data.
create function dbo.ZagsInfResponseSave() returns void
language plpgsql as $$
begin
    insert into dbo.zags_inf_response (link_in_resp, req_id, data_date, doc_count, ags_type)
    select r.link_in_resp, r.req_id, r.data_date, r.doc_count, r.ags_type
    from tmp_zags_inf_response as r;

    insert into dbo.zags_inf_response_data (link_in_resp, doc_id, result_code)
    select d.link_in_resp, d.doc_id, d.result_code
    from tmp_zags_inf_response_data as d;
end;
$$;

-- FNS EGRIP/EGRUL extract responses: the document id and the processing code of each response.
create table dbo.fns_egrip_egrul_resp
(
    link_in_resp integer not null,
    doc_id       text,
    result_code  text
);

create function dbo.FNS_EGRIP_EGRUL_RESP_SAVE(v_linkinresp integer, v_docid text, v_resultcode text) returns void
language plpgsql as $$
begin
    insert into dbo.fns_egrip_egrul_resp (link_in_resp, doc_id, result_code)
    values (v_linkinresp, v_docid, v_resultcode);
end;
$$;

-- FNS ZPVIPEGR responses: the request id and the document kind of each response.
create table dbo.fns_zpvipegr_resp
(
    link_in_resp integer not null,
    doc_id       text,
    doc_type     integer
);

-- Saves a ZPVIPEGR response from the caller's temp table tmp_zpvipegr_response.
create function dbo.FNS_ZPVIPEGR_RESP_SAVE() returns void
language plpgsql as $$
begin
    insert into dbo.fns_zpvipegr_resp (link_in_resp, doc_id, doc_type)
    select r.link_in_resp, r.doc_id, r.doc_type
    from tmp_zpvipegr_response as r;
end;
$$;

-- FNS IDERN responses: the head and the ERN id of each document of the request.
create table dbo.fns_idern_response
(
    link_in_resp integer not null,
    resp_id      text,
    resp_date    timestamp,
    req_id       text
);

create table dbo.fns_idern_data
(
    link_in_resp integer not null,
    doc_id       text,
    ern_id       text
);

-- Saves an IDERN response from the caller's temp tables tmp_idern_response and tmp_idern_data.
create function dbo.fns_idern_resp_save() returns void
language plpgsql as $$
begin
    insert into dbo.fns_idern_response (link_in_resp, resp_id, resp_date, req_id)
    select r.link_in_resp, r.resp_id, r.resp_date, r.req_id
    from tmp_idern_response as r;

    insert into dbo.fns_idern_data (link_in_resp, doc_id, ern_id)
    select d.link_in_resp, d.doc_id, d.ern_id
    from tmp_idern_data as d;
end;
$$;

-- MVD ESFL passport responses: whether the answer is a rejection, and its code and text.
create table dbo.mvd_passport_full_resp
(
    link_in_resp   integer not null,
    is_rejection   boolean not null,
    rejection_code text,
    rejection_desc text
);

-- Saves a passport response from the caller's temp table tmp_passport_full_by_person_doc.
create function dbo.MvdPassportFullByPersonDocResponseSave(v_linkinresp integer) returns void
language plpgsql as $$
begin
    insert into dbo.mvd_passport_full_resp (link_in_resp, is_rejection, rejection_code, rejection_desc)
    select t.link_in_resp, t.is_rejection, t.rejection_code, t.rejection_desc
    from tmp_passport_full_by_person_doc as t
    where t.link_in_resp = v_linkinresp;
end;
$$;

-- Stove heating requests (the provider side): the requester, the declarant and the building address.
create table dbo.stove_heating3_request
(
    link_in_req integer not null,
    isc         text,
    oktmo       text,
    req_id      text,
    fm          text,
    im          text,
    ot          text,
    doc_ser     text,
    doc_num     text,
    adr_city    text,
    adr_street  text,
    adr_house   text
);

-- Saves a stove heating request from the caller's temp table tmp_stoveheating_head.
create function dbo.stove_heating3_request_save() returns void
language plpgsql as $$
begin
    insert into dbo.stove_heating3_request (link_in_req, isc, oktmo, req_id, fm, im, ot, doc_ser, doc_num, adr_city,
        adr_street, adr_house)
    select h.link_in_req, h.isc, h.oktmo, h.req_id, h.fm, h.im, h.ot, h.doc_ser, h.doc_num, h.adr_city_name,
        h.adr_street_name, h.adr_house_num
    from tmp_stoveheating_head as h;
end;
$$;

-- MSTR social and commercial contract requests (the provider side).
create table dbo.social_contract_request
(
    link_in_req              integer not null,
    region_code              text,
    region_code_add          text,
    contract_number          text,
    contract_date            timestamp,
    premises_decision_number text,
    premises_decision_date   timestamp
);

-- Saves a contract request from the caller's temp table tmp_social_contracts.
create function dbo.social_contract_request_save() returns void
language plpgsql as $$
begin
    insert into dbo.social_contract_request (link_in_req, region_code, region_code_add, contract_number, contract_date,
        premises_decision_number, premises_decision_date)
    select c.link_in_req, c.region_code, c.region_code_add, c.contract_number, c.contract_date,
        c.premises_decision_number, c.premises_decision_date
    from tmp_social_contracts as c;
end;
$$;

-- Rostelekom property register extract requests (the provider side): the head of each request and
-- its additional information and document links.
create table dbo.extract_property_register_request
(
    link_in_req        integer not null,
    oktmo              text,
    delegate_info      integer,
    request_date       timestamp,
    user_type          integer,
    order_id           bigint,
    order_status_code  text,
    org_brief          boolean,
    target_id          text,
    target_name        text,
    department_id      text,
    department_name    text,
    okato              text,
    kpoa03             integer,
    kpoa04             integer,
    kpoa05             integer,
    kpoa06             integer,
    paper_doc_required boolean,
    field_radio        integer,
    competent_org_id   text,
    competent_org_name text
);

create table dbo.extract_property_register_add_info
(
    link_in_req integer not null,
    info        text
);

create table dbo.extract_property_register_doc
(
    link_in_req integer not null,
    type        integer,
    doc_code    text,
    doc_name    text,
    url         text,
    mime_type   text
);

-- Saves the requests from the caller's temp tables tmp_epr_request_save, tmp_erp_add_info_save and
-- tmp_erp_doc_info_save (tmp_erp_pers_doc_save comes empty).
create function dbo.extract_property_register_request_save() returns void
language plpgsql as $$
begin
    insert into dbo.extract_property_register_request (link_in_req, oktmo, delegate_info, request_date, user_type,
        order_id, order_status_code, org_brief, target_id, target_name, department_id, department_name, okato,
        kpoa03, kpoa04, kpoa05, kpoa06, paper_doc_required, field_radio, competent_org_id, competent_org_name)
    select h.link_in_req, h.oktmo, h.delegate_info, h."current_date", h.user_type, h.order_id, h.order_status_code,
        h.org_brief, h.target_id, h.target_name, h.department_id, h.department_name, h.okato, h.kpoa03, h.kpoa04,
        h.kpoa05, h.kpoa06, h.paper_doc_required, h.field_radio, h.competent_org_id, h.competent_org_name
    from tmp_epr_request_save as h;

    insert into dbo.extract_property_register_add_info (link_in_req, info)
    select a.link_in_req, a.info from tmp_erp_add_info_save as a;

    insert into dbo.extract_property_register_doc (link_in_req, type, doc_code, doc_name, url, mime_type)
    select d.link_in_req, d.type, d.doc_code, d.doc_name, d.url, d.mime_type from tmp_erp_doc_info_save as d;
end;
$$;

-- Issuance documents requests (the provider side, version 2.0.1): the head of each request (portal
-- order, declarant type and name, requested document type). The address, document and attachment
-- rows the handler also passes (tmp_ids_adr, tmp_ids_docs, tmp_ids_attach, tmp_ids_db, tmp_ids_db_docs)
-- are not kept in this plain form.
create table dbo.pgu_ids_request
(
    link_in_req       integer not null,
    env               text,
    isc               text,
    oktmo             text,
    elk_order_num     bigint,
    statement_date    timestamp,
    service_code      text,
    target_code       text,
    decl_type         integer,
    decl_fm           text,
    decl_im           text,
    decl_ot           text,
    req_doc_type_code text,
    req_doc_type_name text
);

-- Saves the request heads from the caller's temp table tmp_ids_head.
create function dbo.pgu_ids_request_save() returns void
language plpgsql as $$
begin
    insert into dbo.pgu_ids_request (link_in_req, env, isc, oktmo, elk_order_num, statement_date, service_code,
        target_code, decl_type, decl_fm, decl_im, decl_ot, req_doc_type_code, req_doc_type_name)
    select h.link_in_req, h.env, h.isc, h.oktmo, h.elk_order_num, h.statement_date, h.service_code,
        h.target_code, h.decl_type, h.decl_fm, h.decl_im, h.decl_ot, h.req_doc_type_code, h.req_doc_type_name
    from tmp_ids_head as h;
end;
$$;

-- Cancels and messages of the portal about an order of an issuance request: v_result is 0 when a
-- request of the order is stored (the event is kept), otherwise 1.
create table dbo.pgu_order_event
(
    link_in_req integer not null,
    order_id    bigint  not null,
    kind        text    not null,
    text        text
);

create function dbo.pgu_order_cancel(v_linkinreq integer, v_orderid bigint, v_reason text, out v_result integer)
language plpgsql as $$
begin
    v_result := case when exists (select 1 from dbo.pgu_ids_request where elk_order_num = v_orderid) then 0 else 1 end;
    if v_result = 0 then
        insert into dbo.pgu_order_event (link_in_req, order_id, kind, text) values (v_linkinreq, v_orderid, 'cancel', v_reason);
    end if;
end;
$$;

create function dbo.pgu_order_message(v_linkinreq integer, v_orderid bigint, v_text text, out v_result integer)
language plpgsql as $$
begin
    v_result := case when exists (select 1 from dbo.pgu_ids_request where elk_order_num = v_orderid) then 0 else 1 end;
    if v_result = 0 then
        insert into dbo.pgu_order_event (link_in_req, order_id, kind, text) values (v_linkinreq, v_orderid, 'message', v_text);
    end if;
end;
$$;

-- Rosreestr EGRN statement responses (1.1.2 and 1.2.2): the request number, the state of the reply
-- and the top requisites of the extract that came with it.
create table dbo.rr_egrn_statement_resp
(
    row_id                uuid    not null,
    link_in_resp          integer not null,
    request_number        text,
    organ_registr_rights  text,
    date_formation        timestamp,
    registration_number   text,
    response_state_code   text,
    response_state_name   text,
    response_state_descr  text,
    response_state_params text
);

-- Saves the statement responses from the caller's temp table tmp_egrn_data.
create function dbo.RR_EGRN_STATEMENT_RESP_SAVE() returns void
language plpgsql as $$
begin
    insert into dbo.rr_egrn_statement_resp (row_id, link_in_resp, request_number, organ_registr_rights,
        date_formation, registration_number, response_state_code, response_state_name, response_state_descr,
        response_state_params)
    select d.row_id, d.link_in_resp, d.request_number, d.organ_registr_rights,
        d.date_formation, d.registration_number, d.response_state_code, d.response_state_name, d.response_state_descr,
        d.response_state_params
    from tmp_egrn_data as d;
end;
$$;

-- EGRN extracts attached to a statement response: one object per extract, its values, rights,
-- right holders and old numbers, linked by the loader's row ids.
create table dbo.egrn_object
(
    row_id       uuid    not null,
    link_in_resp integer not null,
    extract_type integer not null,
    cad_num      text,
    cad_num_kv   text,
    cad_num_end  text
);

create table dbo.egrn_object_app
(
    row_id             uuid not null,
    row_id_up          uuid not null,
    param_code         text not null,
    val_varchar        text,
    val_decimal        numeric,
    val_datetime       timestamp,
    val_int            integer,
    val_dict_code      text,
    val_dict_name      text,
    val_dict_type_code text
);

create table dbo.egrn_object_right
(
    row_id          uuid not null,
    row_id_up       uuid not null,
    type            integer,
    reg_date        timestamp,
    reg_num         text,
    right_type_code text,
    right_type_name text,
    share_type      integer,
    share_value     text,
    share_desc      text
);

create table dbo.egrn_object_right_holder
(
    row_id       uuid not null,
    row_id_right uuid not null,
    type         integer,
    name         text
);

create table dbo.egrn_object_old_num
(
    row_id        uuid not null,
    row_id_up     uuid not null,
    num_type_code text,
    num_type_name text,
    num           text,
    num_date      timestamp,
    assigner      text
);

-- Saves one extract from the caller's temp tables tmp_egrn_object, tmp_egrn_object_app,
-- tmp_egrn_object_right, tmp_egrn_object_right_holder and tmp_egrn_object_old_num.
create function dbo.egrn_info_save() returns void
language plpgsql as $$
begin
    insert into dbo.egrn_object (row_id, link_in_resp, extract_type, cad_num, cad_num_kv, cad_num_end)
    select o.row_id, o.link_in_resp, o.extract_type, o.cad_num, o.cad_num_kv, o.cad_num_end
    from tmp_egrn_object as o;

    insert into dbo.egrn_object_app (row_id, row_id_up, param_code, val_varchar, val_decimal, val_datetime,
        val_int, val_dict_code, val_dict_name, val_dict_type_code)
    select a.row_id, a.row_id_up, a.param_code, a.val_varchar, a.val_decimal, a.val_datetime,
        a.val_int, a.val_dict_code, a.val_dict_name, a.val_dict_type_code
    from tmp_egrn_object_app as a;

    insert into dbo.egrn_object_right (row_id, row_id_up, type, reg_date, reg_num, right_type_code,
        right_type_name, share_type, share_value, share_desc)
    select r.row_id, r.row_id_up, r.type, r.reg_date, r.reg_num, r.right_type_code,
        r.right_type_name, r.share_type, r.share_value, r.share_desc
    from tmp_egrn_object_right as r;

    insert into dbo.egrn_object_right_holder (row_id, row_id_right, type, name)
    select h.row_id, h.row_id_right, h.type, h.name
    from tmp_egrn_object_right_holder as h;

    insert into dbo.egrn_object_old_num (row_id, row_id_up, num_type_code, num_type_name, num, num_date, assigner)
    select n.row_id, n.row_id_up, n.num_type_code, n.num_type_name, n.num, n.num_date, n.assigner
    from tmp_egrn_object_old_num as n;
end;
$$;
