-- Database accounts of POIB users and the three procedures the connector calls (PostgreSQL path of
-- DbAccountRepository: a procedure is called as "select * from dbo.name(v_arg => ...)"). Run after
-- 045_AllabexWebNextCore/sql/login.sql (dbo.sys_users: the account's user of the application).
create schema if not exists dbo;

create table if not exists dbo.poib_users
(
    loginame    varchar(128) primary key,
    fio         varchar(512),
    post        varchar(512),
    phone       varchar(128),
    email       varchar(256),
    note        varchar(512),
    locked      integer not null default 0,
    groups_list text not null default ''
);

-- Account of the login, with its groups as a comma-separated list (null without groups, as the repository reads it); no row for an unknown login.
create or replace function dbo.poib_user_info(v_loginname text)
returns table (loginame varchar, fio varchar, post varchar, phone varchar, email varchar, note varchar, locked integer, groups_list text)
language sql as $$
    select u.loginame, u.fio, u.post, u.phone, u.email, u.note, u.locked, nullif(u.groups_list, '')
    from dbo.poib_users u where lower(u.loginame) = lower(v_loginname)
$$;

-- Creates the account and registers its login as a user of the application, whose id its session takes.
create or replace function dbo.poib_user_create(v_loginname text, v_fio text, v_post text, v_phone text, v_email text,
    v_note text, v_groupslist text)
returns void language sql as $$
    insert into dbo.poib_users (loginame, fio, post, phone, email, note, groups_list)
    values (v_loginname, v_fio, v_post, v_phone, v_email, v_note, coalesce(v_groupslist, ''));
    insert into dbo.sys_users (login, full_name) values (v_loginname, v_fio) on conflict (login) do nothing;
$$;

-- Updates the account; in mode 'block' only locks it. An unknown login gives error 1.
create or replace function dbo.poib_user_update(v_loginname text, v_fio text default null, v_post text default null,
    v_phone text default null, v_email text default null, v_note text default null, v_groupslist text default null,
    v_locked integer default null, v_mode text default null, inout v_error integer default 0, inout v_errormsg text default '')
language plpgsql as $$
begin
    if v_mode = 'block' then
        update dbo.poib_users set locked = 1 where lower(loginame) = lower(v_loginname);
    else
        update dbo.poib_users
        set fio = v_fio, post = v_post, phone = v_phone, email = v_email, note = v_note,
            groups_list = coalesce(v_groupslist, ''), locked = coalesce(v_locked, locked)
        where lower(loginame) = lower(v_loginname);
    end if;
    if not found then
        v_error := 1;
        v_errormsg := 'Учетная запись ' || v_loginname || ' не найдена';
    end if;
end
$$;
