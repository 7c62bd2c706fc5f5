-- The new-document monitor (DocumentMonitorManager: DocumentsMonitorAdapter): documents addressed to a user's
-- login (dbo.documents_monitor), each with a growing stamp; a poll asks for those after the stamp it last saw.
create schema if not exists dbo;

create table if not exists dbo.documents_monitor (
    stamp      bigserial primary key,
    obj_code   varchar(100) not null,
    link       varchar(100) not null,
    name       varchar(250),
    user_login varchar(100) not null,
    created_at timestamp not null default now()
);

-- The documents of the signed-in login after the stamp v_nstamp, in stamp order.
create or replace function dbo.documents_monitor_new(v_nstamp bigint)
returns table (stamp bigint, obj_code varchar, link varchar, name varchar, created_at timestamp)
language sql stable as $$
    select m.stamp, m.obj_code, m.link, m.name, m.created_at
    from dbo.documents_monitor m
    where m.stamp > v_nstamp and m.user_login = session_user
    order by m.stamp
$$;

grant select on dbo.documents_monitor to public;
