-- PostgreSQL schema of the SMU domain objects' tables that run on PostgreSQL: the object settings
-- (dbo.get_val, dbo.get_val_case, dbo.set_val), the attachment store (dbo.msu_eod_images) and the
-- system tables that hand lists to queries (dbo.sys_links, dbo.sys_values), and the SMEV 3 transport's
-- messages in and out with their attachments, states and marks (dbo.r_smev3_*).
-- Also the documents of a request (dbo.r_come_doc, dbo.r_come_doc_edit) with the object numbers (dbo.sys_obj, dbo.obj_id).
-- And the states of a request (dbo.r_type, dbo.r_state, dbo.set_come_state) with its adapter type (dbo.r_come_dict)
-- and its adapter record (dbo.r_adapter with dbo.SmevVersion, dbo.Smev3Mode).
-- Run it once in an empty database: psql -d DB -f smu.sql

create schema if not exists dbo;

do $$ begin execute format('alter database %I set search_path = dbo, public', current_database()); end $$;
set search_path = dbo, public;

-- A setting value per object code, property code and user (-1: common to all users, 0: the current user).
create table dbo.sys_obj_settings
(
    obj_code  text    not null,
    prop_code text    not null,
    user_id   integer not null default -1,
    value     text,
    primary key (obj_code, prop_code, user_id)
);

-- The user's own value, else the common one.
create function dbo.get_val(v_cobj text, v_cprop text, v_nuser integer default -1) returns text
language sql stable as $$
    select s.value
    from dbo.sys_obj_settings as s
    where s.obj_code = v_cobj and s.prop_code = v_cprop
      and s.user_id in (-1, coalesce(v_nuser, -1))
    order by s.user_id desc
    limit 1;
$$;

-- A case setting is stored as "number#case 1#case 2..."; its value is the number (0 when not set).
create function dbo.get_val_case(v_cobj text, v_cprop text, v_nuser integer default -1) returns integer
language sql stable as $$
    select coalesce(nullif(split_part(dbo.get_val(v_cobj, v_cprop, v_nuser), '#', 1), '')::integer, 0);
$$;

create function dbo.set_val(v_cobj text, v_cprop text, v_value text, v_nuser integer default -1) returns void
language sql as $$
    insert into dbo.sys_obj_settings (obj_code, prop_code, user_id, value)
    values (v_cobj, v_cprop, coalesce(v_nuser, -1), v_value)
    on conflict (obj_code, prop_code, user_id) do update set value = excluded.value;
$$;

-- Binary attachments of a request, grouped by the request's row id.
create table dbo.msu_eod_images
(
    link      serial primary key,
    object    integer,
    name      text,
    eod_image bytea,
    row_id    uuid not null
);

-- Lists handed to a query under a row id (RID).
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

-- The links written under the RID, as integers for joins.
create function dbo.syslink(v_rid uuid) returns table (link integer)
language sql stable as $$
    select l.link::integer from dbo.sys_links as l where l.rid = v_rid
$$;

-- SQL Server's datalength: the length of a value in bytes.
create function dbo.datalength(v_value bytea) returns integer
language sql immutable as $$ select octet_length(v_value) $$;

-- SMEV 3 transport (Smev3TransportAdapter) ----------------------------------------------------------

-- One link space for the transport's messages, so a link names one message and its attachments.
create sequence dbo.r_smev3_link_seq;

-- Outgoing requests; message_id is the id given at sending, so a request without one still waits to be sent.
create table dbo.r_smev3_out_request
(
    link                    integer primary key default nextval('dbo.r_smev3_link_seq'),
    info_type               text,
    env_type                integer,
    message_id              uuid,
    reference_message_id    uuid,
    transaction_code        text,
    node_id                 text,
    eol                     timestamptz,
    message_primary_content text,
    is_test_message         integer not null default 0,
    link_mo                 integer,
    state                   integer not null default 1
);

create table dbo.r_smev3_in_request
(
    link                    integer primary key default nextval('dbo.r_smev3_link_seq'),
    info_type               text,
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
    state                   integer not null default 1
);

-- Outgoing responses to incoming requests; like requests, they wait to be sent until they have a message id.
create table dbo.r_smev3_out_response
(
    link                    integer primary key default nextval('dbo.r_smev3_link_seq'),
    link_in_request         integer references dbo.r_smev3_in_request (link),
    info_type               text,
    response_type           integer,
    message_id              uuid,
    message_primary_content text,
    rejection_code          text,
    rejection_description   text,
    status_code             text,
    status_description      text,
    status_parameter        text,
    state                   integer not null default 1
);

create table dbo.r_smev3_in_response
(
    link                      integer primary key default nextval('dbo.r_smev3_link_seq'),
    info_type                 text,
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
    link_out_request          integer references dbo.r_smev3_out_request (link),
    link_out_response         integer references dbo.r_smev3_out_response (link),
    ack                       boolean,
    state                     integer not null default 1
);

-- The states a message went through, with their message and note.
create table dbo.r_smev3_state
(
    link    integer not null,
    state   integer not null,
    message text,
    note    text,
    date    timestamptz not null default now()
);

create table dbo.r_smev3_attachment
(
    link     serial primary key,
    row_guid uuid not null default md5(random()::text || clock_timestamp()::text)::uuid,
    link_up  integer not null,
    uuid     uuid not null,
    name     text not null,
    data     bytea
);

-- Stores a new outgoing request (link not above 0) or updates the given one.
create function dbo.r_smev3_out_request_save(inout v_link integer, v_infotype text, v_envtype integer,
    v_referencemessageid uuid, v_transactioncode text, v_nodeid text, v_eol timestamptz,
    v_messageprimarycontent text, v_istestmessage integer, v_linkmo integer)
language plpgsql as $$
begin
    if coalesce(v_link, 0) <= 0 then
        insert into dbo.r_smev3_out_request (info_type, env_type, reference_message_id, transaction_code, node_id, eol,
            message_primary_content, is_test_message, link_mo)
        values (v_infotype, v_envtype, v_referencemessageid, v_transactioncode, v_nodeid, v_eol,
            v_messageprimarycontent, coalesce(v_istestmessage, 0), v_linkmo)
        returning link into v_link;
    else
        update dbo.r_smev3_out_request
        set info_type = v_infotype, env_type = v_envtype, reference_message_id = v_referencemessageid,
            transaction_code = v_transactioncode, node_id = v_nodeid, eol = v_eol,
            message_primary_content = v_messageprimarycontent, is_test_message = coalesce(v_istestmessage, 0),
            link_mo = v_linkmo
        where link = v_link;
    end if;
end;
$$;

-- Stores a new outgoing response to an incoming request (link not above 0) or updates the given one.
create function dbo.r_smev3_out_response_save(inout v_link integer, v_linkinrequest integer, v_responsetype integer,
    v_messageprimarycontent text, v_rejectioncode text, v_rejectiondescription text,
    v_statuscode text, v_statusdescription text, v_statusparameter text)
language plpgsql as $$
begin
    if coalesce(v_link, 0) <= 0 then
        insert into dbo.r_smev3_out_response (link_in_request, info_type, response_type, message_primary_content,
            rejection_code, rejection_description, status_code, status_description, status_parameter)
        values (v_linkinrequest, (select q.info_type from dbo.r_smev3_in_request as q where q.link = v_linkinrequest),
            v_responsetype, v_messageprimarycontent, v_rejectioncode, v_rejectiondescription,
            v_statuscode, v_statusdescription, v_statusparameter)
        returning link into v_link;
    else
        update dbo.r_smev3_out_response
        set link_in_request = v_linkinrequest, response_type = v_responsetype,
            message_primary_content = v_messageprimarycontent, rejection_code = v_rejectioncode,
            rejection_description = v_rejectiondescription, status_code = v_statuscode,
            status_description = v_statusdescription, status_parameter = v_statusparameter
        where link = v_link;
    end if;
end;
$$;

create function dbo.r_smev3_in_request_save(inout v_link integer, v_envtype integer, v_messageid uuid,
    v_referencemessageid uuid, v_transactioncode text, v_nodeid text, v_eol timestamptz,
    v_messageprimarycontent text, v_istestmessage integer, v_replyto text)
language plpgsql as $$
begin
    insert into dbo.r_smev3_in_request (env_type, message_id, reference_message_id, transaction_code, node_id, eol,
        message_primary_content, is_test_message, reply_to)
    values (v_envtype, v_messageid, v_referencemessageid, v_transactioncode, v_nodeid, v_eol,
        v_messageprimarycontent, coalesce(v_istestmessage, 0), v_replyto)
    returning link into v_link;
end;
$$;

-- Stores an incoming response and finds the outgoing request or response it answers by the original
-- message id (the processing status's one for a status of SMEV).
create function dbo.r_smev3_in_response_save(inout v_link integer, v_envtype integer, v_responsetype integer,
    v_messageid uuid, v_originalmessageid uuid, v_originaltransactioncode text, v_referencemessageid uuid,
    v_messageprimarycontent text, v_rejectioncode text, v_rejectiondescription text,
    v_statuscode integer, v_statusdescription text, v_statusparameter text,
    v_apsoriginalmessageid uuid, v_apsstatuscategory text, v_apsstatusdetails text,
    v_apsfaultcode text, v_apsfaultdescription text,
    out v_linkoutrequest integer, out v_linkoutresponse integer)
language plpgsql as $$
begin
    insert into dbo.r_smev3_in_response (env_type, response_type, message_id, original_message_id,
        original_transaction_code, reference_message_id, message_primary_content, rejection_code,
        rejection_description, status_code, status_description, status_parameter, aps_original_message_id,
        aps_status_category, aps_status_details, aps_fault_code, aps_fault_description)
    values (v_envtype, v_responsetype, v_messageid, v_originalmessageid,
        v_originaltransactioncode, v_referencemessageid, v_messageprimarycontent, v_rejectioncode,
        v_rejectiondescription, v_statuscode, v_statusdescription, v_statusparameter, v_apsoriginalmessageid,
        v_apsstatuscategory, v_apsstatusdetails, v_apsfaultcode, v_apsfaultdescription)
    returning link into v_link;
    perform dbo.r_smev3_in_response_binding(v_link);
    select p.link_out_request, p.link_out_response into v_linkoutrequest, v_linkoutresponse
    from dbo.r_smev3_in_response as p where p.link = v_link;
end;
$$;

-- Binds an incoming response to the outgoing request or response with its original message id.
create function dbo.r_smev3_in_response_binding(v_linkinresponse integer) returns void
language sql as $$
    update dbo.r_smev3_in_response as p
    set link_out_request = (select r.link from dbo.r_smev3_out_request as r
                            where r.message_id = coalesce(p.original_message_id, p.aps_original_message_id)),
        link_out_response = (select r.link from dbo.r_smev3_out_response as r
                             where r.message_id = coalesce(p.original_message_id, p.aps_original_message_id))
    where p.link = v_linkinresponse;
$$;

create function dbo.r_smev3_message_id_save(v_link integer, v_messageid uuid) returns void
language plpgsql as $$
begin
    update dbo.r_smev3_out_request set message_id = v_messageid where link = v_link;
    update dbo.r_smev3_out_response set message_id = v_messageid where link = v_link;
end;
$$;

create function dbo.r_smev3_state_save(v_link integer, v_state integer, v_message text, v_note text) returns void
language plpgsql as $$
begin
    update dbo.r_smev3_out_request set state = v_state where link = v_link;
    update dbo.r_smev3_out_response set state = v_state where link = v_link;
    update dbo.r_smev3_in_request set state = v_state where link = v_link;
    update dbo.r_smev3_in_response set state = v_state where link = v_link;
    insert into dbo.r_smev3_state (link, state, message, note) values (v_link, v_state, v_message, v_note);
end;
$$;

create function dbo.r_smev3_info_type_save(v_link integer, v_infotype text) returns void
language plpgsql as $$
begin
    update dbo.r_smev3_out_request set info_type = v_infotype where link = v_link;
    update dbo.r_smev3_out_response set info_type = v_infotype where link = v_link;
    update dbo.r_smev3_in_request set info_type = v_infotype where link = v_link;
    update dbo.r_smev3_in_response set info_type = v_infotype where link = v_link;
end;
$$;

-- The mark that receiving an incoming message was acknowledged to SMEV.
create function dbo.r_smev3_set_ack(v_link integer, v_ack boolean) returns void
language plpgsql as $$
begin
    update dbo.r_smev3_in_request set ack = v_ack where link = v_link;
    update dbo.r_smev3_in_response set ack = v_ack where link = v_link;
end;
$$;

create function dbo.r_smev3_attachment_add(v_linkup integer, v_uuid uuid, v_name text, v_data bytea) returns void
language sql as $$
    insert into dbo.r_smev3_attachment (link_up, uuid, name, data) values (v_linkup, v_uuid, v_name, v_data);
$$;

create function dbo.r_smev3_attachment_get(v_link integer)
returns table (link integer, row_guid uuid, link_up integer, uuid uuid, name text, data bytea)
language sql stable as $$
    select a.link, a.row_guid, a.link_up, a.uuid, a.name, a.data
    from dbo.r_smev3_attachment as a
    where a.link_up = v_link
    order by a.link;
$$;

-- The oldest outgoing request of the environment not sent yet.
create function dbo.r_smev3_get_request_to_send(v_envtype integer)
returns table (link integer, env_type integer, message_id uuid, reference_message_id uuid, transaction_code text,
    node_id text, eol timestamptz, message_primary_content text, is_test_message boolean)
language sql stable as $$
    select r.link, r.env_type, r.message_id, r.reference_message_id, r.transaction_code,
        r.node_id, r.eol, r.message_primary_content, r.is_test_message <> 0
    from dbo.r_smev3_out_request as r
    where r.message_id is null and r.env_type = v_envtype
    order by r.link
    limit 1;
$$;

-- The oldest outgoing response not sent yet to a request received in the environment; it goes to the
-- request's ReplyTo.
create function dbo.r_smev3_get_response_to_send(v_envtype integer)
returns table (link integer, env_type integer, "to" text, message_id uuid, response_type integer,
    message_primary_content text, rejection_code text, rejection_description text, status_code integer,
    status_description text, status_parameter text)
language sql stable as $$
    select r.link, q.env_type, q.reply_to, r.message_id, r.response_type,
        r.message_primary_content, r.rejection_code, r.rejection_description, nullif(r.status_code, '')::integer,
        r.status_description, r.status_parameter
    from dbo.r_smev3_out_response as r
    inner join dbo.r_smev3_in_request as q on (q.link = r.link_in_request)
    where r.message_id is null and q.env_type = v_envtype
    order by r.link
    limit 1;
$$;

-- The oldest incoming message handed over for processing (state ToProcessing = 2), marked InProcessing (3).
-- Type 3 is a request, 4 a response.
create function dbo.r_smev3_get_msg_to_processing()
returns table (link integer, type integer, message_primary_content text, original_message_id uuid,
    response_type integer, rejection_code text, rejection_description text, status_code integer,
    status_description text, status_parameter text, aps_original_message_id uuid, aps_status_category text,
    aps_status_details text, aps_fault_code text, aps_fault_description text)
language plpgsql as $$
declare
    v_pick integer;
begin
    select m.link into v_pick
    from (select q.link from dbo.r_smev3_in_request as q where q.state = 2
          union all
          select p.link from dbo.r_smev3_in_response as p where p.state = 2) as m
    order by m.link
    limit 1;
    if v_pick is null then
        return;
    end if;
    perform dbo.r_smev3_state_save(v_pick, 3, null, null);

    return query
    select q.link, 3, q.message_primary_content, null::uuid, null::integer, null::text, null::text, null::integer,
        null::text, null::text, null::uuid, null::text, null::text, null::text, null::text
    from dbo.r_smev3_in_request as q
    where q.link = v_pick
    union all
    select p.link, 4, p.message_primary_content, p.original_message_id, p.response_type, p.rejection_code,
        p.rejection_description, p.status_code, p.status_description, p.status_parameter,
        p.aps_original_message_id, p.aps_status_category, p.aps_status_details, p.aps_fault_code,
        p.aps_fault_description
    from dbo.r_smev3_in_response as p
    where p.link = v_pick;
end;
$$;

-- The object codes and their numbers (dbo.obj_id), as the request documents' object column holds them.
create table dbo.sys_obj
(
    link serial primary key,
    code text   not null unique
);

create function dbo.obj_id(v_code text) returns integer
language sql stable as $$
    select o.link from dbo.sys_obj as o where o.code = v_code;
$$;

-- The documents of a request (dbo.r_come_doc.link_up): kind (object), name, value and the signature's number and name.
create table dbo.r_come_doc
(
    link        serial primary key,
    link_up     integer not null,
    object      integer,
    name        text,
    value       text,
    sign_number text,
    sign_name   text
);

-- The request's documents of one kind (an object code, e.g. COME_RESULT), in their order (BaseComeDocAdapter.GetComeDocument).
create function dbo.r_come_doc_edit(v_linkcome integer, v_doctype text)
    returns table (link integer, object integer, name text, value text, sign_number text, sign_name text)
language sql stable as $$
    select d.link, d.object, d.name, d.value, d.sign_number, d.sign_name
    from dbo.r_come_doc as d
    where d.link_up = v_linkcome and d.object = dbo.obj_id(v_doctype)
    order by d.link;
$$;

-- The states of a request (ComeAdapter): the state names (dbo.r_type), the states a request went through
-- (dbo.r_state) and the request's adapter type (dbo.r_come_dict over dbo.MsuAdapterType); the code's names.
create table dbo.r_type
(
    link serial primary key,
    name text not null unique
);

create table dbo.r_state
(
    come    integer not null,
    req_typ integer references dbo.r_type (link),
    date    timestamptz not null default now()
);

create table dbo.MsuAdapterType
(
    link serial primary key,
    code text not null unique
);

create table dbo.r_come_dict
(
    come      integer primary key,
    come_dict integer references dbo.MsuAdapterType (link)
);

-- Gives the request the state of that name (as ComeAdapter.ComeIsSended's text does).
create function dbo.set_come_state(v_comelink integer, v_state text) returns void
language sql as $$
    insert into dbo.r_state (come, req_typ, date) select v_comelink, (select link from dbo.r_type where name = v_state), now();
$$;

-- A request's adapter record with its SMEV version and SMEV 3 mode (AdapterAdapter.SendLastRequest); the code's names.
create table dbo.SmevVersion
(
    link    serial primary key,
    version text not null
);

create table dbo.Smev3Mode
(
    link serial primary key,
    mode integer not null
);

create table dbo.r_adapter
(
    link        integer primary key,
    smev_version integer references dbo.SmevVersion (link),
    smev_3_mode  integer references dbo.Smev3Mode (link)
);
