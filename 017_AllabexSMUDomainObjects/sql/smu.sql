-- PostgreSQL schema of the SMU domain objects' tables that run on PostgreSQL: the attachment store
-- (dbo.msu_eod_images) and the system tables that hand lists to queries (dbo.sys_links,
-- dbo.sys_values). Run it once in an empty database: psql -d DB -f smu.sql

create schema if not exists dbo;

do $$ begin execute format('alter database %I set search_path = dbo, public', current_database()); end $$;
set search_path = dbo, public;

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
