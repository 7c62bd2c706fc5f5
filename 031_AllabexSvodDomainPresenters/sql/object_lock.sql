-- The locks of objects being edited (132's LoadDataModel2.SetObjectLock / ReleaseObjectLock: the lock of a
-- report form's structure while it is developed). No part names these objects, so they are named after the
-- job (PostgreSQL, the arguments are named v_<name>):
--   dbo.object_lock: the object (its kind v_entity_id and link) and the user holding it;
--   dbo.set_object_lock(v_link, v_is_lock, v_entity_id, v_user_link): takes (v_is_lock true) or drops the lock;
--     one row: the user holding the lock afterwards (null: none);
--   dbo.release_object_lock(v_link, v_entity_id): drops the lock of the object.
create schema if not exists dbo;

create table if not exists dbo.object_lock (
    entity_id varchar(100) not null,
    link      integer not null,
    link_user integer,
    lock_date timestamp not null default now(),
    primary key (entity_id, link)
);

create or replace function dbo.set_object_lock(v_link integer, v_is_lock boolean, v_entity_id text, v_user_link integer default null)
returns table (link_user integer)
language plpgsql as $$
begin
    if v_is_lock then
        insert into dbo.object_lock (entity_id, link, link_user)
            values (v_entity_id, v_link, v_user_link)
            on conflict (entity_id, link) do update set link_user = excluded.link_user, lock_date = now();
    else
        delete from dbo.object_lock l where l.entity_id = v_entity_id and l.link = v_link;
    end if;
    return query select l.link_user from dbo.object_lock l where l.entity_id = v_entity_id and l.link = v_link;
end;
$$;

create or replace function dbo.release_object_lock(v_link integer, v_entity_id text)
returns table (released integer)
language sql as $$
    with d as (delete from dbo.object_lock l where l.entity_id = v_entity_id and l.link = v_link returning 1)
    select count(*)::integer from d;
$$;
