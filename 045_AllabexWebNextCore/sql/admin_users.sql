-- The administration of the users (AdminUserListController: 087's UsersListAdapter) over the users of users_list.sql:
-- a user locked (disabled) or its login locked, a user deleted and restored, the log of the changes made to a user, a
-- user's card and the export of users. Names ours. The links come as text, comma-separated.
create schema if not exists dbo;

alter table dbo.users add column if not exists login_locked boolean not null default false;
alter table dbo.users add column if not exists deleted boolean not null default false;

create table if not exists dbo.users_log (
    id      serial primary key,
    link    integer not null,
    changed timestamp not null default now(),
    author  varchar(250) not null default session_user,
    action  text not null
);

-- Locks (v_cmode 'set') or unlocks ('reset') the users; v_ctype is the kind of the lock, kept in the log. The users changed.
create or replace function dbo.admin_users_lock(v_clinks text, v_ctype varchar, v_cmode varchar)
returns integer language plpgsql security definer as $$
declare n integer;
begin
    update dbo.users set disabled = (v_cmode = 'set') where link = any (string_to_array(v_clinks, ',')::integer[]);
    get diagnostics n = row_count;
    insert into dbo.users_log (link, action)
        select l, case when v_cmode = 'set' then 'Пользователь заблокирован' else 'Пользователь разблокирован' end || ' (' || v_ctype || ')'
          from unnest(string_to_array(v_clinks, ',')::integer[]) l;
    return n;
end $$;

-- Locks or unlocks the users' logins.
create or replace function dbo.admin_logins_lock(v_clinks text, v_cmode varchar)
returns integer language plpgsql security definer as $$
declare n integer;
begin
    update dbo.users set login_locked = (v_cmode = 'set') where link = any (string_to_array(v_clinks, ',')::integer[]);
    get diagnostics n = row_count;
    insert into dbo.users_log (link, action)
        select l, case when v_cmode = 'set' then 'Вход заблокирован' else 'Вход разблокирован' end
          from unnest(string_to_array(v_clinks, ',')::integer[]) l;
    return n;
end $$;

-- Restores the deleted users.
create or replace function dbo.admin_users_restore(v_clinks text)
returns integer language plpgsql security definer as $$
declare n integer;
begin
    update dbo.users set deleted = false where deleted and link = any (string_to_array(v_clinks, ',')::integer[]);
    get diagnostics n = row_count;
    insert into dbo.users_log (link, action) select l, 'Пользователь восстановлен' from unnest(string_to_array(v_clinks, ',')::integer[]) l;
    return n;
end $$;

create or replace function dbo.admin_user_log(v_nlink integer)
returns table (changed timestamp, author varchar, action text)
language sql stable security definer as $$
    select changed, author, action from dbo.users_log where link = v_nlink order by changed, id
$$;

-- The user's card: its lines (caption, value) in order; no line for an unknown user.
create or replace function dbo.admin_user_card(v_nlink integer)
returns table (caption varchar, value text)
language sql stable security definer as $$
    select c.caption::varchar, c.value
      from dbo.users u
      left join dbo.users g on g.link = u.link_up
      cross join lateral (values (1, 'Имя', u.name::text), (2, 'Группа', g.name::text),
                                 (3, 'Состояние', case when u.disabled then 'заблокирован' else 'активен' end),
                                 (4, 'Вход', case when u.login_locked then 'заблокирован' else 'разрешён' end)) c (n, caption, value)
     where u.link = v_nlink
     order by c.n
$$;

-- The users as XML (<users code="..."><user link="" name="" group="" disabled="" /></users>); v_nmode 1 adds their groups' rows.
create or replace function dbo.admin_users_export(v_clinks text, v_nmode integer, v_ccode varchar)
returns text language sql stable security definer as $$
    select xmlelement(name users, xmlattributes(v_ccode as code),
               xmlagg(xmlelement(name "user", xmlattributes(u.link as link, u.name as name, u.link_up as "group", u.disabled as disabled)) order by u.link))::text
      from dbo.users u
     where u.link = any (string_to_array(v_clinks, ',')::integer[])
        or (v_nmode = 1 and u.link in (select x.link_up from dbo.users x where x.link = any (string_to_array(v_clinks, ',')::integer[])))
$$;

grant select on dbo.users_log to public;
