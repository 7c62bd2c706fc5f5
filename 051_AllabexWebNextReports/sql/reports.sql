-- Server side of the reports (Allabex.Reports.DomainObjects.Adapters PrintAdapter and ReportAdapter), beside
-- print_templates.sql.

-- Files of the print templates, by file name (print_templates.shablon): the template text with its
-- {marks} and the [data] band (see Allabex.Core.ReportGenerator.Base.TemplateClass).
create table print_template_files (
    shablon varchar(250) primary key,
    data    bytea not null
);

-- The query giving the data of the documents of an object printed; it may use the parameters @links
-- (text[], the documents printed) and @user_id.
create table print_objects (
    obj_code   varchar(100) primary key,
    data_query text not null
);

-- The reports the users open, and the controls (settings) of each: common ones the user fills in and
-- system ones (BEGIN_DATE, END_DATE, CURRENT_DATE take the business period when left empty).
create table reports (
    obj_code varchar(100) primary key,
    title    varchar(250) not null
);

create table report_controls (
    obj_code      varchar(100) not null references reports (obj_code),
    control_code  varchar(100) not null,
    kind          varchar(10) not null default 'common' check (kind in ('common', 'system')),
    source        text,
    default_value text,
    orders        integer not null default 0,
    primary key (obj_code, control_code)
);

-- Values of the settings of the reports, per report, variant and user.
create table report_settings (
    obj_code     varchar(100) not null,
    variant      varchar(100) not null,
    user_id      integer not null,
    control_code varchar(100) not null,
    value        text,
    primary key (obj_code, variant, user_id, control_code)
);

-- Settings of objects per user (-1: common to all users), read by dbo.get_val: the business period of
-- the user (object BUSINESS_PERIOD: BEGIN_DATE, END_DATE, CURRENT_DATE) among them. The same as in
-- 047_AllabexWebNextEOD/sql/eod.sql; either file makes them.
create schema if not exists dbo;

create table if not exists dbo.sys_obj_settings (
    obj_code  text    not null,
    prop_code text    not null,
    user_id   integer not null default -1,
    value     text,
    primary key (obj_code, prop_code, user_id)
);

-- The user's own value, else the common one.
create or replace function dbo.get_val(v_cobj text, v_cprop text, v_nuser integer default -1) returns text
language sql stable as $$
    select s.value
    from dbo.sys_obj_settings as s
    where s.obj_code = v_cobj and s.prop_code = v_cprop
      and s.user_id in (-1, coalesce(v_nuser, -1))
    order by s.user_id desc
    limit 1;
$$;
