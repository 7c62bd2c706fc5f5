-- The events log (EventsLogController: EventsLogAdapter). Each event: its link, when and by whom it
-- happened, its name, the document it happened to (object code and link), the object and property of
-- the event, the group event it belongs to (group_link), whether it is an event of a service
-- (is_service) or of the exchange of documents (is_eod), and its protocol (text).
create schema if not exists dbo;

create table if not exists dbo.events_log (
    link         serial primary key,
    event_date   timestamp not null default now(),
    user_name    varchar(100) not null default current_user,
    event_name   varchar(250) not null,
    obj_code     varchar(100),
    doc_link     varchar(100),
    event_object varchar(100),
    event_prop   varchar(100),
    group_link   integer references dbo.events_log (link),
    is_service   boolean not null default false,
    is_eod       boolean not null default false,
    protocol     text
);

-- The events of the document v_clink of the object v_cobjcode, of the event object and property when
-- given, the latest first.
create or replace function dbo.events_log_document(v_cobjcode varchar, v_clink varchar, v_ceventsobject varchar, v_ceventsprop varchar)
returns table ("Дата" timestamp, "Событие" varchar, "Пользователь" varchar, "Протокол" text)
language sql stable as $$
    select e.event_date, e.event_name, e.user_name, e.protocol
    from dbo.events_log e
    where e.obj_code = v_cobjcode and e.doc_link = v_clink
      and (v_ceventsobject is null or e.event_object = v_ceventsobject)
      and (v_ceventsprop is null or e.event_prop = v_ceventsprop)
    order by e.event_date desc, e.link desc
$$;

-- The protocol of the event v_clink, or with a group v_cvalue of the events of that group event.
create or replace function dbo.events_log_detail(v_cobjcode varchar, v_clink varchar, v_cvalue varchar)
returns table ("Дата" timestamp, "Событие" varchar, "Пользователь" varchar, "Протокол" text)
language sql stable as $$
    select e.event_date, e.event_name, e.user_name, e.protocol
    from dbo.events_log e
    where (v_cvalue is null and e.link = v_clink::integer)
       or (v_cvalue is not null and e.group_link = v_cvalue::integer)
    order by e.event_date, e.link
$$;

-- The card of the service event v_clink.
create or replace function dbo.events_log_service_protocol(v_clink varchar)
returns table ("Дата" timestamp, "Событие" varchar, "Пользователь" varchar, "Протокол" text)
language sql stable as $$
    select e.event_date, e.event_name, e.user_name, e.protocol
    from dbo.events_log e
    where e.link = v_clink::integer and e.is_service
$$;

-- The exchange events of the period from v_dbegin to the end of the day v_dend (either end open when null): by document
-- (v_csearchtype 'DOC': of the document v_clink of the object v_cobjcode), by object ('OBJ'), else
-- all; with a keyword, those whose name or protocol holds it.
create or replace function dbo.events_log_eod(v_csearchtype varchar, v_clink varchar, v_cobjcode varchar, v_dbegin timestamp, v_dend timestamp, v_ckeyword varchar)
returns table ("Дата" timestamp, "Документ" varchar, "Событие" varchar, "Пользователь" varchar, "Протокол" text)
language sql stable as $$
    select e.event_date, e.obj_code || ' ' || e.doc_link, e.event_name, e.user_name, e.protocol
    from dbo.events_log e
    where e.is_eod
      and (v_dbegin is null or e.event_date >= v_dbegin)
      and (v_dend is null or e.event_date < v_dend::date + 1)
      and (coalesce(v_csearchtype, '') not in ('DOC', 'OBJ') or e.obj_code = v_cobjcode)
      and (coalesce(v_csearchtype, '') <> 'DOC' or e.doc_link = v_clink)
      and (v_ckeyword is null or e.event_name ilike '%' || v_ckeyword || '%' or e.protocol ilike '%' || v_ckeyword || '%')
    order by e.event_date, e.link
$$;

grant select, insert on dbo.events_log to public;
grant usage on sequence dbo.events_log_link_seq to public;
