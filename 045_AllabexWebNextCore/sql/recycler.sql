-- The recycle bin of documents (RecyclerController: RecyclerAdapter). A deleted document stays in
-- dbo.recycler (its object code and link, its name, who deleted it and when) and is hidden from its
-- lists while there; restoring takes it out of the bin (the document is shown again), removing
-- deletes it for good (out of the bin and out of the documents).
create schema if not exists dbo;

create table if not exists dbo.recycler (
    obj_code   varchar(100) not null,
    link       varchar(100) not null,
    name       varchar(250),
    deleted_by varchar(100),
    deleted_at timestamp not null default now(),
    primary key (obj_code, link)
);

-- Documents removed from the bin for good: their object code and link, who removed them and when.
create table if not exists dbo.recycler_removed (
    obj_code   varchar(100) not null,
    link       varchar(100) not null,
    removed_by varchar(100),
    removed_at timestamp not null default now(),
    primary key (obj_code, link)
);

-- Restores the document v_clink of the object v_cobjcode (any object when null): result 0 and the
-- message of the restored document, or 1 when the bin holds no such document.
create or replace function dbo.recycler_restore(v_cobjcode varchar, v_clink varchar)
returns table (result integer, message text)
language plpgsql as $$
declare
    v_name varchar;
begin
    delete from dbo.recycler r
    where r.link = v_clink and (v_cobjcode is null or r.obj_code = v_cobjcode)
    returning coalesce(r.name, r.link) into v_name;
    if v_name is null then
        return query select 1, format('Документ %s не найден в корзине', v_clink);
    else
        return query select 0, format('Документ "%s" восстановлен', v_name);
    end if;
end
$$;

-- Removes the document for good: out of the bin, kept in dbo.recycler_removed; result and message
-- as dbo.recycler_restore.
create or replace function dbo.recycler_remove(v_cobjcode varchar, v_clink varchar)
returns table (result integer, message text)
language plpgsql as $$
declare
    v_obj varchar;
    v_name varchar;
begin
    delete from dbo.recycler r
    where r.link = v_clink and (v_cobjcode is null or r.obj_code = v_cobjcode)
    returning r.obj_code, coalesce(r.name, r.link) into v_obj, v_name;
    if v_name is null then
        return query select 1, format('Документ %s не найден в корзине', v_clink);
    else
        insert into dbo.recycler_removed (obj_code, link, removed_by) values (v_obj, v_clink, current_user)
        on conflict (obj_code, link) do update set removed_by = excluded.removed_by, removed_at = now();
        return query select 0, format('Документ "%s" удален', v_name);
    end if;
end
$$;

grant select, insert, update, delete on dbo.recycler, dbo.recycler_removed to public;
