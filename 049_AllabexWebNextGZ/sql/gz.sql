-- Database objects of the procurement module's web back end (PostgreSQL), in their plainest working
-- form: print templates (TemplatesStorage through GzXmlDocumentDataAdapter) and desktop widgets
-- (WidgetAdapter). Needs 087_AllabexCore/sql/objects.sql first.
create schema if not exists dbo;

-- Lists and named values handed to procedures under a row id (RID), deleted after the call.
create table if not exists dbo.sys_links (rid uuid not null, link text);
create table if not exists dbo.sys_values (rid uuid not null, name text, value text);

-- Print templates: a Word file under its name.
create table if not exists dbo.wt_templates (
    link       serial primary key,
    name       varchar(250) not null unique,
    sname      varchar(250),
    obj_code   varchar(100),
    bin        bytea not null,
    hash       bytea,
    edit_time  timestamp not null default now()
);

-- The template of the name (its file).
create or replace function wt_get_template_by_name(v_sname text) returns table (bin bytea)
language sql stable as $$
    select t.bin from dbo.wt_templates t where t.name = v_sname or t.sname = v_sname order by t.name = v_sname desc limit 1;
$$;

-- Stores a template under its file name (replacing one of the same name); the answer is the
-- message and the error text (null when stored).
create or replace function wt_template_upload(v_name text default null, v_sname text default null, v_bin bytea default null,
    v_lasteditdatetime text default null, v_hash bytea default null, v_checkexistsdictrecord boolean default false)
returns table (message text, error text)
language plpgsql as $$
begin
    if v_bin is null then
        return query select null::text, 'Файл шаблона пуст'::text;
        return;
    end if;
    insert into dbo.wt_templates (name, sname, bin, hash) values (v_name, v_sname, v_bin, v_hash)
    on conflict (name) do update set sname = excluded.sname, bin = excluded.bin, hash = excluded.hash, edit_time = now();
    return query select ('Шаблон ' || v_name || ' загружен')::text, null::text;
end
$$;

-- The template of the first link of the list (sys_links under v_rid), or else of the object.
create or replace function wt_template_download(v_rid uuid default null, v_cobjcode text default null)
returns table ("templateBin" bytea, "templateName" text)
language sql stable as $$
    select t.bin, t.name::text from dbo.wt_templates t
    where t.link in (select l.link::integer from dbo.sys_links l where l.rid = v_rid)
       or (v_cobjcode is not null and t.obj_code = v_cobjcode)
    order by t.link limit 1;
$$;

-- Widgets of the desktop: a node of the desktop catalogue holds widgets of a class.
create table if not exists dbo.web_widgets (
    link        serial primary key,
    parent_node varchar(100) not null,
    cls         varchar(100) not null,
    name        varchar(250) not null
);

-- Values a report widget shows: by date.
create table if not exists dbo.web_widget_data (
    widget_link integer not null references dbo.web_widgets (link),
    child_code  varchar(100),
    date        date not null,
    value       numeric
);

create or replace function dbo.web_widget_get_widget_list_by_node(v_cparentnode text, v_cclsfilter text)
returns table (link integer, name text)
language sql stable as $$
    select w.link, w.name::text from dbo.web_widgets w where w.parent_node = v_cparentnode and w.cls = v_cclsfilter order by w.link;
$$;

-- The data of a report widget between the dates handed under v_prid (@dateBegin, @dateEnd).
create or replace function dbo.web_widget_get_data(v_nlink integer, v_cobjcode text, v_cchildcode text, v_prid uuid)
returns table (date date, value numeric)
language sql stable as $$
    select d.date, d.value from dbo.web_widget_data d
    where d.widget_link = v_nlink and (v_cchildcode is null or d.child_code = v_cchildcode)
      and d.date >= coalesce((select v.value::timestamp::date from dbo.sys_values v where v.rid = v_prid and v.name = '@dateBegin'), '-infinity'::date)
      and d.date <= coalesce((select v.value::timestamp::date from dbo.sys_values v where v.rid = v_prid and v.name = '@dateEnd'), 'infinity'::date)
    order by d.date;
$$;

-- Settings of objects read through dbo.get_val (SettingsAdapter): the user's own value, else the
-- common one (user -1).
create table if not exists dbo.sys_obj_settings (
    obj_code  varchar(100) not null,
    prop_code varchar(100) not null,
    user_id   integer not null default -1,
    value     text,
    primary key (obj_code, prop_code, user_id)
);

create or replace function dbo.get_val(v_cobj text, v_cprop text, v_nuser integer default -1) returns text
language sql stable as $$
    select s.value from dbo.sys_obj_settings s
    where s.obj_code = v_cobj and s.prop_code = v_cprop and s.user_id in (-1, coalesce(v_nuser, -1))
    order by s.user_id desc limit 1;
$$;

-- Users' certificates (CertificateAdapter): the certificate (Base64 DER) of a user and its state.
create table if not exists dbo.user_certificates (
    link      serial primary key,
    user_name varchar(250) not null,
    cert_key  text,
    state     varchar(20) not null default 'new'
);

-- An operation (Approve, UnBlock) on the certificate of the link; the answer is the message.
create or replace function dbo.certificate_operation(v_link text, v_mode text) returns text
language plpgsql as $$
declare v_user text;
begin
    update dbo.user_certificates c set state = case v_mode when 'Approve' then 'approved' else 'active' end
    where c.link = v_link::integer returning c.user_name into v_user;
    if v_user is null then
        return 'Сертификат ' || v_link || ' не найден';
    end if;
    return v_user || case v_mode when 'Approve' then ' - сертификат подтвержден' else ' - сертификат разблокирован' end;
end $$;

-- A setting's value as a case number (SettingsAdapter.GetCaseValueAsync): the value of dbo.get_val as an
-- integer, null when it is not set or not a number.
create or replace function dbo.get_val_case(v_cobj text, v_cprop text, v_nuser integer default -1) returns integer
language sql stable as $$
    select case when v ~ '^-?\d+$' then v::integer end from (select dbo.get_val(v_cobj, v_cprop, v_nuser) as v) s;
$$;

-- The user's correspondent (account and correspondent of the organisation) read by UserInfoAdapter.
create table if not exists dbo.user_corr_info (
    user_id  integer primary key,
    account  text,
    caccount text,
    ccorr    text,
    corr_n   text
);

create or replace function dbo.user_info(v_nuser integer) returns table (account text, caccount text, ccorr text, corr_n text)
language sql stable as $$
    select u.account, u.caccount, u.ccorr, u.corr_n from dbo.user_corr_info u where u.user_id = v_nuser;
$$;

-- Auto-fill (ADF) rules of document forms (AdfModeAdapter): a value of the trigger field (trigger_key
-- "any" for every value) fills a dependent field with a value, optionally locking it.
create table if not exists dbo.adf_rules (
    obj_code             varchar(100) not null,
    corr                 integer not null default 0,
    trigger_field_data   text not null,
    trigger_field_key    text,
    trigger_key          text,
    trigger_value        text,
    depend_field_key     text,
    depend_field_data    text,
    fill_key             text,
    fill_value           text,
    depend_field_lock    boolean not null default false,
    fill_non_empty_field boolean not null default false
);

create or replace function gzw_get_adf_config(v_cobjcode text, v_ncorr integer) returns setof dbo.adf_rules
language sql stable as $$
    select * from dbo.adf_rules r where r.obj_code = v_cobjcode and r.corr in (0, v_ncorr)
    order by r.trigger_field_data, r.trigger_key, r.trigger_value, r.depend_field_data;
$$;

-- The stamp of the rules: a hash of their rows, so it changes whenever they change.
create or replace function gzw_get_adf_config_stamp(v_cobjcode text, v_ncorr integer) returns text
language sql stable as $$
    select md5(coalesce(string_agg(r::text, '|' order by r::text), '')) from gzw_get_adf_config(v_cobjcode, v_ncorr) r;
$$;

-- Document validation (DocumentValidationController): rule sets and their rules, the fields data of
-- documents the field rules read, and the status each file got from its last check by a rule set.
create table if not exists dbo.gz_doc_validation_rule_sets (link integer primary key, name varchar(255));
create table if not exists dbo.gz_doc_validation_rules (
    rule_set integer not null references dbo.gz_doc_validation_rule_sets (link),
    type integer not null,
    rule_value varchar(1000)
);
create table if not exists dbo.gz_doc_fields_data (obj_code varchar(50) not null, doc_link integer not null, fields_data text, primary key (obj_code, doc_link));
create table if not exists dbo.gz_doc_validation_status (
    file_link integer not null,
    rule_set integer not null,
    status integer not null,
    checked_at timestamp not null default now(),
    primary key (file_link, rule_set)
);

create or replace function gzw_get_doc_validation_rules(v_nlink integer) returns setof refcursor language plpgsql as
$$ declare c_set refcursor; c_rules refcursor;
begin
    open c_set for select link, name from dbo.gz_doc_validation_rule_sets where link = v_nlink;
    return next c_set;
    open c_rules for select type, rule_value from dbo.gz_doc_validation_rules where rule_set = v_nlink;
    return next c_rules;
end $$;

create or replace function gzw_get_doc_validation_fields(v_ndoclink integer, v_cobjcode text) returns text language sql as
$$ select coalesce((select fields_data from dbo.gz_doc_fields_data where obj_code = v_cobjcode and doc_link = v_ndoclink), '{}') $$;

create or replace function gzw_set_doc_validation_status(v_nfilelink integer, v_nstatus integer, v_nlink integer) returns void language sql as
$$ insert into dbo.gz_doc_validation_status (file_link, rule_set, status) values (v_nfilelink, v_nlink, v_nstatus)
   on conflict (file_link, rule_set) do update set status = excluded.status, checked_at = now() $$;

-- The trading platform's OAuth 2.0 sign-in (RtsAuthAdapter, GzController.RtsAuth/RtsToken): the platform's
-- address and this program's client there (one row), and each sign-in (rid) with its state and the tokens the
-- platform gave for it.
create table if not exists dbo.gz_rts_auth_settings (url text not null, client_id text not null, client_secret text not null, scope text, redirect_uri text);
create table if not exists dbo.gz_rts_auth_states (
    rid                   uuid primary key,
    user_name             text,
    uid                   integer not null default 0,
    state                 uuid not null,
    access_token          text,
    refresh_token         text,
    expires_in            integer,
    expires               timestamp,
    refresh_token_expires timestamp
);

create or replace function gzw_rts_auth_settings() returns table ("Url" text, "ClientId" text, "ClientSecret" text, "Scope" text, "RedirectUri" text)
language sql stable as $$ select s.url, s.client_id, s.client_secret, s.scope, s.redirect_uri from dbo.gz_rts_auth_settings s limit 1 $$;

create or replace function gzw_rts_set_auth_state(v_cuser text, out v_rid uuid, out v_ustate uuid) language sql as
$$ insert into dbo.gz_rts_auth_states (rid, user_name, state) values (gen_random_uuid(), v_cuser, gen_random_uuid()) returning rid, state $$;

create or replace function gzw_rts_get_auth_state(v_rid uuid)
returns table (rid uuid, uid integer, state uuid, "accessToken" text, "refreshToken" text, expires timestamp, "refreshTokenExpires" timestamp)
language sql stable as
$$ select s.rid, s.uid, s.state, s.access_token, s.refresh_token, s.expires, s.refresh_token_expires from dbo.gz_rts_auth_states s where s.rid = v_rid $$;

create or replace function gzw_rts_set_auth_token(v_rid uuid, v_caccesstoken text, v_crefreshtoken text, v_nexpiresin integer,
    v_dexpiresat timestamp, v_drefreshtokenexpiresat timestamp) returns void language sql as
$$ update dbo.gz_rts_auth_states set access_token = v_caccesstoken, refresh_token = v_crefreshtoken, expires_in = v_nexpiresin,
       expires = v_dexpiresat, refresh_token_expires = v_drefreshtokenexpiresat where rid = v_rid $$;

create or replace function gzw_rts_delete_auth_state(v_rid uuid) returns void language sql as
$$ delete from dbo.gz_rts_auth_states where rid = v_rid $$;
