-- The dictionary of the users (132's LoadDataModel2.GetDictUsers, read by the planner's picker of the users
-- of a task); no part names this object, so it is named after the job (PostgreSQL). It reads the users of
-- the administration (dbo.svod_user, user_admin.sql): those not deleted, by name.
create schema if not exists dbo;

create table if not exists dbo.svod_user (
    link       serial primary key,
    login      varchar(100) not null,
    name       varchar(500),
    uid        integer,
    user_type  integer not null default 0,
    is_deleted boolean not null default false,
    link_log   integer
);

create or replace function dbo.get_dict_users()
returns table (link_user integer, login varchar, name varchar, user_type integer)
language sql as $$
    select u.link, u.login, u.name, u.user_type
      from dbo.svod_user u
     where not u.is_deleted
     order by u.name, u.login;
$$;
