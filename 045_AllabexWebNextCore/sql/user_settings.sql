-- User settings of objects in the application database (PostgreSQL), as the web core's user
-- settings (UserSettingsController over ObjSettingsAdapter) read and write them: the settings each
-- object has (dbo.sys_obj_props), their values per user (dbo.sys_obj_settings, user -1: the value
-- common to all users, read and written through dbo.get_val/dbo.set_val) and the dictionary links
-- chosen for a setting (dbo.sys_obj_settings_links). Run after login.sql (dbo.sys_users).
create schema if not exists dbo;
grant usage on schema dbo to public;

-- The settings of the objects: name, kind of value (STRING, INT, NUMERIC, DATETIME, BIT, IMAGE,
-- DIRPATH) and the value when nobody set one.
create table if not exists dbo.sys_obj_props (
    obj_code      varchar(100) not null,
    prop_code     varchar(100) not null,
    name          varchar(250),
    data_type     varchar(20) not null default 'STRING',
    default_value text,
    orders        integer not null default 0,
    primary key (obj_code, prop_code)
);

create table if not exists dbo.sys_obj_settings (
    obj_code  text    not null,
    prop_code text    not null,
    user_id   integer not null default -1,
    value     text,
    primary key (obj_code, prop_code, user_id)
);

create table if not exists dbo.sys_obj_settings_links (
    obj_code  varchar(100) not null,
    prop_code varchar(100) not null,
    dict_code varchar(100),
    user_id   integer not null,
    link      varchar(100) not null
);

grant select on dbo.sys_obj_props to public;
grant select, insert, update, delete on dbo.sys_obj_settings, dbo.sys_obj_settings_links to public;

-- The user's own value, else the common one. A null or negative user reads the common value.
create or replace function dbo.get_val(v_cobj text, v_cprop text, v_nuser integer default -1) returns text
language sql stable as $$
    select s.value
    from dbo.sys_obj_settings as s
    where s.obj_code = v_cobj and s.prop_code = v_cprop
      and s.user_id in (-1, coalesce(v_nuser, -1))
    order by s.user_id desc
    limit 1;
$$;

create or replace function dbo.set_val(v_cobj text, v_cprop text, v_value text, v_nuser integer default -1) returns void
language sql as $$
    insert into dbo.sys_obj_settings (obj_code, prop_code, user_id, value)
    values (v_cobj, v_cprop, coalesce(v_nuser, -1), v_value)
    on conflict (obj_code, prop_code, user_id) do update set value = excluded.value;
$$;
