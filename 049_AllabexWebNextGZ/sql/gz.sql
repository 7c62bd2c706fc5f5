-- Database objects of the procurement module's web back end (PostgreSQL), in their plainest working
-- form: print templates (TemplatesStorage through GzXmlDocumentDataAdapter), print forms, desktop widgets
-- (WidgetAdapter) and the other jobs below. Needs 087_AllabexCore/sql/objects.sql and images.sql first.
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

-- The users' certificates as a list (object USER_CERT, opened by GzList/Init through DocumentListAdapter,
-- which runs the object's list procedure), for the approval of the checked ones (GzAdministrationCertificate).
create or replace function dbo.user_certificates_list()
returns table (link integer, user_name varchar, cert_key text, state varchar)
language sql stable as $$
    select c.link, c.user_name, c.cert_key, c.state from dbo.user_certificates c order by c.link;
$$;

insert into dbo.sys_objects (obj_code, title, close_code, list_proc)
values ('USER_CERT', 'Сертификаты пользователей', 'link', 'dbo.user_certificates_list')
on conflict (obj_code) do update set list_proc = excluded.list_proc;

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

-- Print forms (DocumentationGenerator): a kind of file (code_file) of a document's records is made from a
-- Word template (wt_templates, stored as "<template>.dotx") under a file name, and is attached to the record
-- when attachable. The data merged is the record's fields data (gz_doc_fields_data, JSON) as XML.
create table if not exists dbo.gz_print_forms (
    code_file  varchar(100) not null,
    doc_code   varchar(100) not null,
    template   varchar(250) not null,
    file_name  varchar(250) not null,
    attachable boolean not null default true,
    primary key (code_file, doc_code)
);

-- JSON of a record as XML elements: a value is an element of its key, an object its elements, an array one
-- element of the key per item.
create or replace function dbo.gz_json_to_xml(v_data json) returns text language plpgsql immutable as $$
declare v_key text; v_value json; v_item json; v_xml text := '';
begin
    for v_key, v_value in select e.key, e.value from json_each(v_data) e loop
        for v_item in select case json_typeof(v_value) when 'array' then a else v_value end
                      from json_array_elements(case json_typeof(v_value) when 'array' then v_value else json_build_array(v_value) end) a loop
            v_xml := v_xml || '<' || v_key || '>' || case json_typeof(v_item) when 'object' then dbo.gz_json_to_xml(v_item)
                else coalesce(replace(replace(replace(v_item #>> '{}', '&', '&amp;'), '<', '&lt;'), '>', '&gt;'), '') end || '</' || v_key || '>';
        end loop;
    end loop;
    return v_xml;
end $$;

-- The data XML of a record's print form: <root><template/><name/>fields...</root>; the template of
-- nTemplateLink when given, else the form's.
create or replace function dbo.gz_print_form_xml(v_nlink integer, v_ccodefile text, v_cdoccode text, v_ntemplatelink integer) returns text
language sql stable as $$
    select xmlelement(name root, xmlelement(name template, coalesce(regexp_replace(t.name, '\.dotx$', ''), f.template)), xmlelement(name name, f.file_name),
        dbo.gz_json_to_xml(coalesce(d.fields_data, '{}')::json)::xml)::text
    from dbo.gz_print_forms f
    left join dbo.wt_templates t on t.link = v_ntemplatelink
    left join dbo.gz_doc_fields_data d on d.obj_code = f.doc_code and d.doc_link = v_nlink
    where f.code_file = v_ccodefile and f.doc_code = v_cdoccode;
$$;

-- The print form's data XML of the record (no row when the document has no form of the kind). In mode
-- CONTROL: the forms of all the records of _cLinks (link, code_file, xml), then the protocol of the records
-- (link, result). In mode MULTI_DOC_GEN_DECLARED_IN_SCRIPT: the documents to make (DocumentationGenerator's SysStruct
-- as XML), here each form of the document (of the kind, if given) for each record of _cLinks, one file each (our reading).
create or replace function gzw_select_doc_type(v__ncreditlink integer, v__ccodefile text default null, v__cmode text default null, v__clinks text default null,
    v__cdoccode text default null, v_ntemplatelink integer default 0, v__cparamnames text default null, v__cparamvalues text default null)
returns setof refcursor language plpgsql as $$
declare c_forms refcursor; c_protocol refcursor;
begin
    if v__cmode = 'CONTROL' then
        open c_forms for select l.link, v__ccodefile as code_file, x.xml
            from unnest(string_to_array(v__clinks, ',')::integer[]) l (link)
            cross join lateral (select dbo.gz_print_form_xml(l.link, v__ccodefile, v__cdoccode, v_ntemplatelink) as xml) x where x.xml is not null;
        return next c_forms;
        open c_protocol for select l.link, case when dbo.gz_print_form_xml(l.link, v__ccodefile, v__cdoccode, v_ntemplatelink) is null
            then 'Нет печатной формы' else 'Печатная форма сформирована' end as result
            from unnest(string_to_array(v__clinks, ',')::integer[]) l (link);
        return next c_protocol;
    elsif v__cmode = 'MULTI_DOC_GEN_DECLARED_IN_SCRIPT' then
        open c_forms for select xmlelement(name struct, xmlelement(name docs, xmlagg(xmlelement(name "DocumentObject",
                xmlelement(name link, l.link), xmlelement(name "codeFile", f.code_file), xmlelement(name "docCode", f.doc_code),
                xmlelement(name "fileName", f.template), xmlelement(name "outerName", f.file_name)) order by l.ord, f.code_file)),
                xmlelement(name "multiDocInOne", 'false'), xmlelement(name "stopWork", 'false'))::text
            from unnest(string_to_array(v__clinks, ',')::integer[]) with ordinality l (link, ord)
            join dbo.gz_print_forms f on f.doc_code = v__cdoccode and (v__ccodefile is null or f.code_file = v__ccodefile);
        return next c_forms;
    else
        open c_forms for select x.xml from (select dbo.gz_print_form_xml(v__ncreditlink, v__ccodefile, v__cdoccode, v_ntemplatelink) as xml) x where x.xml is not null;
        return next c_forms;
    end if;
end $$;

-- "1" when files of the kind are attached to the document's records; in mode 2, when the document has
-- print forms (of the kind, if given).
create or replace function get_tag_file_attachable(v__ncreditlink integer default null, v__ccodefile text default null, v__cdoccode text default null,
    v__nmode integer default null) returns table (attachable text) language sql stable as $$
    select case when exists (select 1 from dbo.gz_print_forms f where f.doc_code = v__cdoccode
        and (f.code_file = v__ccodefile or (v__nmode = 2 and v__ccodefile is null)) and (f.attachable or v__nmode = 2)) then '1' else '0' end;
$$;

-- The name a file of the kind is attached under (AttachPrintFiles): the kind's print form name; none when the kind has
-- no form (the code then names it "Отчетная форма").
create or replace function dbo.gzw_get_file_type_name_by_code(v_ccode text) returns text language sql stable as $$
    select f.file_name from dbo.gz_print_forms f where f.code_file = v_ccode order by f.doc_code limit 1;
$$;

-- A file put into the storage is recorded as a file of the record (images_list), with its kind, template and size.
alter table dbo.images_list add column if not exists file_code varchar(100), add column if not exists template_link integer,
    add column if not exists file_size integer;

create or replace function gzw_save_file_path(v_nlink integer, v_cpath text, v_cfilename text, v_cfilecode text, v_cobjcode text,
    v_templatelink integer, v_nsize integer) returns void language sql as $$
    insert into dbo.images_list (link, obj_code, doc_link, file_name, file_path, file_code, template_link, file_size)
    select coalesce(max(link), 0) + 1, v_cobjcode, v_nlink, v_cfilename, v_cpath, v_cfilecode, v_templatelink, v_nsize from dbo.images_list;
$$;

-- Help topics (WtHelpTopicStorageAdapter): the help page (HTML, encoded) of an object.
create table if not exists dbo.wt_help_topics (obj_code varchar(100) primary key, topic text not null);

create or replace function dbo.wt_hts_get_help_topic(v_cobjcode text) returns table (topic text) language sql stable as $$
    select h.topic from dbo.wt_help_topics h where h.obj_code = v_cobjcode;
$$;

-- Reasons a document is rejected for (GzController.GetRejectReasonList), as a combo's values.
create table if not exists dbo.gz_reject_reasons (link serial primary key, name varchar(254) not null);

create or replace function gzw_select_simple_dictionary_combo() returns table (link integer, name text) language sql stable as $$
    select r.link, r.name::text from dbo.gz_reject_reasons r order by r.link;
$$;

-- Filters of a tasks widget: each counts the records of a document whose fields data (gz_doc_fields_data)
-- hold the filter's condition (JSON).
create table if not exists dbo.gz_widget_task_filters (
    link        serial primary key,
    widget_link integer not null,
    name        varchar(250) not null,
    obj_code    varchar(100) not null,
    condition   text not null default '{}'
);

create or replace function dbo.gzw_widget_filter_count(v_nwidgetlink text) returns table (link integer, name text, count bigint) language sql stable as $$
    select f.link, f.name::text, (select count(*) from dbo.gz_doc_fields_data d where d.obj_code = f.obj_code and d.fields_data::jsonb @> f.condition::jsonb)
    from dbo.gz_widget_task_filters f where f.widget_link = v_nwidgetlink::integer order by f.link;
$$;

create or replace function dbo.gzw_widget_tasks_by_filter_remove_filter(v_nfilterlink integer, v_nwidgetlink integer) returns void language sql as $$
    delete from dbo.gz_widget_task_filters where link = v_nfilterlink and widget_link = v_nwidgetlink;
$$;

-- The date nKol days after dtDate (GzDocument/GetNewDate, GetBetweenDays); no file shows what the flags choose: they are taken, not read.
create or replace function gzw_get_order_date(v_dtdate timestamp default null, v_nkol integer default 0, v_nflag integer default null,
    v_nflag2 integer default null, v_rid uuid default null) returns date language sql stable as $$
    select (v_dtdate + make_interval(days => coalesce(v_nkol, 0)))::date;
$$;

-- The working days (Monday to Friday) after dtDate up to dtDate2 (GzDocument/GetDaysWithoutWknd).
create or replace function gzw_get_day_beetwen(v_dtdate timestamp default null, v_dtdate2 timestamp default null, v_nflag integer default null,
    v_rid uuid default null) returns integer language sql stable as $$
    select count(*)::integer from generate_series(v_dtdate::date + 1, v_dtdate2::date, interval '1 day') d where extract(isodow from d) < 6;
$$;

-- A document's discussion (Gz/SetDiscussionMessage): the message is added, the messages after nLastLink come back.
create table if not exists dbo.gz_discussion_messages (link serial primary key, obj_code varchar(50) not null, doc_link integer not null,
    message text not null, created timestamp not null default now());
create or replace function dbo.gzw_set_discussion_message(v_cobject text, v_cmess text, v_nlink integer, v_nlastlink integer default null)
returns table (link integer, message text, created timestamp) language sql as $$
    insert into dbo.gz_discussion_messages (obj_code, doc_link, message) values (v_cobject, v_nlink, v_cmess);
    select m.link, m.message, m.created from dbo.gz_discussion_messages m
    where m.obj_code = v_cobject and m.doc_link = v_nlink and m.link > coalesce(v_nlastlink, 0) order by m.link;
$$;

-- The queue of saves to FTP (Gz/SaveDocumentsToFtp), with the image set of a primary image.
create table if not exists dbo.gz_save_to_ftp_tasks (link serial primary key, images_link integer, created timestamp not null default now());
create or replace function gzw_add_save_to_ftp_tasks(v_nimageslink integer default null) returns void language sql as $$
    insert into dbo.gz_save_to_ftp_tasks (images_link) values (v_nimageslink);
$$;
