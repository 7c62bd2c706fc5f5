-- The list of users and groups of the administration (UsersListController: dbo.admin_users_groups,
-- opened in the list cache with link as the key of a row, link_self as the key of its group and
-- checked as the column of the marks). The users and groups are the rows of dbo.users (as in
-- 087/sql/objects.sql); the administrators of each kind are kept in dbo.users_admins.
create schema if not exists dbo;

create table if not exists dbo.users (
    link     integer primary key,
    link_up  integer,
    name     varchar(250) not null,
    is_group boolean not null default false,
    disabled boolean not null default false
);

-- kind: the mode's name without "_ADMINS" (GEN, CLIENT, GROUP, REPORT, PROCESS, DOCSTORAGE, CHANGES_HISTORY).
create table if not exists dbo.users_admins (
    link integer not null references dbo.users (link),
    kind varchar(50) not null,
    primary key (link, kind)
);

-- v_cmode: the name of the mode (UsersGroupsMode); a mode "<KIND>_ADMINS" gives the administrators of
-- that kind, any other every user and group. v_nuserid: the user the list is for, 0 for all users.
create or replace function dbo.admin_users_groups(v_cmode varchar, v_nuserid varchar)
returns table (link integer, link_self integer, name varchar, is_group boolean, checked integer)
language sql stable as $$
    select u.link, u.link_up, u.name::varchar, u.is_group, 0
    from dbo.users u
    where (v_cmode not like '%\_ADMINS'
           or exists (select 1 from dbo.users_admins a where a.link = u.link and a.kind = left(v_cmode, length(v_cmode) - 7)))
      and (v_nuserid::integer = 0 or u.link = v_nuserid::integer or u.is_group)
    order by u.link
$$;

grant select on dbo.users, dbo.users_admins to public;
