-- Electronic document exchange (047): object settings, exchange protocols, the documents exchanged,
-- the holiday calendar and the licence check of BPMS routes. PostgreSQL.
create schema if not exists dbo;

-- A setting value per object code, property code and user (-1: common to all users).
create table if not exists dbo.sys_obj_settings
(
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

-- Exchange protocols: direction 1 export, 2 import; the file mask names a document's file
-- ("{link}" for its link); signing settings "ka=...;zkAll=...;zkEach=...".
create table if not exists dbo.eod_protocols
(
    code          text    primary key,
    obj_code      text    not null,
    direction     integer not null,
    title         text,
    file_mask     text,
    file_filter   text,
    maket_code    text,
    need_sign     boolean not null default false,
    sign_settings text
);

-- Documents of the objects exchanged.
create table if not exists dbo.eod_documents
(
    obj_code text not null,
    link     text not null,
    content  text,
    primary key (obj_code, link)
);

-- Holiday calendar: kind 'H' day off or holiday, 'S' shortened working day.
create table if not exists dbo.eod_holidays
(
    day  date    primary key,
    kind char(1) not null
);

-- BPMS routes with the licence sub-key each needs (none: no licence needed), and the sub-keys of
-- the licence with the day they are valid to.
create table if not exists dbo.bpms_routes
(
    code    text primary key,
    sub_key text
);

create table if not exists dbo.sys_licence_sub_keys
(
    sub_key  text primary key,
    valid_to date not null
);

-- 0 when the route may run, else 1 and why not.
create or replace function dbo.bpms_check_sub_key(v_route text) returns table (result integer, message text)
language sql stable as $$
    select case
               when r.code is null then 1
               when r.sub_key is null then 0
               when k.sub_key is null or k.valid_to < current_date then 1
               else 0
           end,
           case
               when r.code is null then 'Маршрут ' || v_route || ' не найден'
               when r.sub_key is null then ''
               when k.sub_key is null then 'Нет лицензии на маршрут ' || v_route
               when k.valid_to < current_date then 'Срок лицензии на маршрут ' || v_route || ' истек ' || to_char(k.valid_to, 'DD.MM.YYYY')
               else ''
           end
    from (select v_route as route) as q
    left join dbo.bpms_routes as r on r.code = q.route
    left join dbo.sys_licence_sub_keys as k on k.sub_key = r.sub_key;
$$;

-- Exchange formats (format ids) of the objects' documents, each in force from date_from to date_to
-- (null: with no end).
create table if not exists dbo.eod_formats
(
    obj_code  text not null,
    format_id text not null,
    title     text,
    date_from date not null,
    date_to   date,
    primary key (obj_code, format_id, date_from)
);

-- PDF copies of the exchanged documents.
create table if not exists dbo.eod_document_pdfs
(
    obj_code text  not null,
    link     text  not null,
    pdf      bytea not null,
    primary key (obj_code, link)
);
