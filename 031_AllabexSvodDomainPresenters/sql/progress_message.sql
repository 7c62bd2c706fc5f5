-- Progress messages of the long operations the server runs for a client (PostgreSQL): the
-- operation, by its call id, writes how far it is (dbo.set_str_progress_message) and the client
-- that started it polls the last message (dbo.get_str_progress_message, LoadDataModel2.GetStrProgressMessage).
-- Names invented after the job: no part names the store of these messages.
create schema if not exists dbo;

create table if not exists dbo.str_progress_messages (
    call_id  uuid primary key,
    message  text,
    changed  timestamp not null default now()
);

create or replace function dbo.set_str_progress_message(v_call_id uuid, v_message text) returns void
language sql as $$
    insert into dbo.str_progress_messages (call_id, message, changed)
    values (v_call_id, v_message, now())
    on conflict (call_id) do update set message = excluded.message, changed = excluded.changed;
$$;

create or replace function dbo.get_str_progress_message(v_call_id uuid) returns text
language sql stable as $$
    select m.message from dbo.str_progress_messages as m where m.call_id = v_call_id;
$$;
