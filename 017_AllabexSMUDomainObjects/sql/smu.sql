-- PostgreSQL schema of the SMU domain objects' tables that run on PostgreSQL: the object settings
-- (dbo.get_val, dbo.get_val_case, dbo.set_val), the attachment store (dbo.msu_eod_images) and the
-- system tables that hand lists to queries (dbo.sys_links, dbo.sys_values).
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
