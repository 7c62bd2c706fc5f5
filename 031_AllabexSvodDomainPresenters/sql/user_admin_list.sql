-- The list of the users of the users' administration (132's DomainModels.Admin.UserAdmModel behind
-- 031's Presenters/Admin/UserAdmPresenter): group operations on the users picked. No part names
-- these procedures: they are named here after the list's jobs. Tables: user_admin.sql (run it first).
-- PostgreSQL: the arguments are named v_<name of the caller's parameter>; the links come as a comma
-- separated text.
create schema if not exists dbo;

alter table dbo.svod_user add column if not exists menu_blocked boolean not null default false;
alter table dbo.svod_user add column if not exists user_blocked boolean not null default false;
alter table dbo.svod_user add column if not exists login_blocked boolean not null default false;

-- blocks or restores one user as the operation's code says (USER_LIST_BLOCK_USER of UserAdmPresenter or
-- BLOCK_USER of UserListPresenter: the same); returns the protocol line (login, what was done)
create or replace function dbo.lock_users(v_user_link integer, v_operation_code varchar)
returns table (login varchar, result text)
language plpgsql as $$
begin
    v_operation_code := 'USER_LIST_' || regexp_replace(v_operation_code, '^USER_LIST_', '');
    if v_operation_code = 'USER_LIST_BLOCK_MENU' then
        update dbo.svod_user u set menu_blocked = true where u.link = v_user_link;
    elsif v_operation_code = 'USER_LIST_BLOCK_USER' then
        update dbo.svod_user u set user_blocked = true where u.link = v_user_link;
    elsif v_operation_code = 'USER_LIST_RESTORE_USER' then
        update dbo.svod_user u set user_blocked = false, menu_blocked = false where u.link = v_user_link;
    elsif v_operation_code = 'USER_LIST_BLOCK_LOGIN' then
        update dbo.svod_user u set login_blocked = true where u.link = v_user_link;
    elsif v_operation_code = 'USER_LIST_RESTORE_LOGIN' then
        update dbo.svod_user u set login_blocked = false where u.link = v_user_link;
    else
        raise exception 'unknown operation %', v_operation_code;
    end if;
    return query select u.login, case v_operation_code
        when 'USER_LIST_BLOCK_MENU' then 'menu blocked'
        when 'USER_LIST_BLOCK_USER' then 'user blocked'
        when 'USER_LIST_RESTORE_USER' then 'user restored'
        when 'USER_LIST_BLOCK_LOGIN' then 'login blocked'
        else 'login restored' end
        from dbo.svod_user u where u.link = v_user_link;
end;
$$;

-- clears the rights of the users (each kind marked 1); returns no rows (no errors)
create or replace function dbo.clear_user_rights(v_user_links text, v_clear_budget_tree integer default 0, v_clear_dictions integer default 0,
    v_clear_forms integer default 0, v_clear_statuses integer default 0)
returns table (login varchar, error text)
language plpgsql as $$
declare
    v_links integer[] := string_to_array(coalesce(v_user_links, ''), ',')::integer[];
begin
    if v_clear_budget_tree = 1 then
        delete from dbo.svod_user_org_access a where a.link_user = any (v_links);
    end if;
    if v_clear_dictions = 1 then
        delete from dbo.svod_user_object_access a where a.link_user = any (v_links) and a.kind = 'DICTION';
    end if;
    if v_clear_forms = 1 then
        delete from dbo.svod_user_form_access a where a.link_user = any (v_links);
        delete from dbo.svod_user_table_access a where a.link_user = any (v_links);
        delete from dbo.svod_user_column_access a where a.link_user = any (v_links);
    end if;
    if v_clear_statuses = 1 then
        delete from dbo.svod_user_object_access a where a.link_user = any (v_links) and a.kind = 'STATUS';
    end if;
    return;
end;
$$;

-- the logins of the users who have signature levels
create or replace function dbo.check_users_before_delete(v_user_links text)
returns table (login varchar)
language sql as $$
    select distinct u.login from dbo.svod_user u join dbo.svod_user_eds_level l on l.link_user = u.link
    where u.link = any (string_to_array(coalesce(v_user_links, ''), ',')::integer[]);
$$;

-- marks the users deleted; returns no rows (no errors)
create or replace function dbo.delete_users(v_user_links text, v_guid text default null)
returns table (login varchar, error text)
language plpgsql as $$
begin
    update dbo.svod_user u set is_deleted = true where u.link = any (string_to_array(coalesce(v_user_links, ''), ',')::integer[]);
    return;
end;
$$;
