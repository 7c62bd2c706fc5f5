-- Sign-in to the application database (PostgreSQL), as the web core reads it at a password sign-in
-- (RegistrationModel: dbo.register_login, dbo.user_info, dbo.user_accounts, dbo.register_logout;
-- ProjectClassModel: dbo.project_class). A user signs in as a database role of the same name
-- (create role <login> login password '...'); dbo.sys_users says who that role is for the application.
create schema if not exists dbo;
grant usage on schema dbo to public;

-- The users of the application: the database role each signs in as and what they may do
-- (user_type: flags of UserTypes, 1 administrator, 8 database manager, 16 customer, 32 developer, 64 provider).
create table if not exists dbo.sys_users (
    id               serial primary key,
    link             integer not null default 0,
    login            varchar(250) not null unique,
    full_name        varchar(250),
    user_type        integer not null default 16,
    is_sys_admin     boolean not null default false,
    is_general_admin boolean not null default false,
    is_advanced      boolean not null default false,
    last_entry       timestamp,
    locale           varchar(20)
);

grant select on dbo.sys_users to public;

-- The service accounts a user may work as.
create table if not exists dbo.sys_user_accounts (
    user_id     integer not null references dbo.sys_users (id),
    name        varchar(250) not null,
    description varchar(250)
);

-- The complex (application) the database belongs to, with the versions of the database and the platform.
create table if not exists dbo.sys_project_class (
    complex_id       integer not null,
    complex_name     varchar(250),
    complex_version  varchar(50) not null,
    db_version       varchar(50),
    platform_version varchar(50)
);

-- Who the signed-in role is.
create or replace function dbo.user_info()
returns table (id integer, link integer, name varchar, full_name varchar, user_type integer, is_sys_admin boolean,
               is_general_admin boolean, is_advanced boolean, last_entry timestamp, db_version varchar, platform_version varchar)
language sql stable security definer as $$
    select u.id, u.link, u.login, u.full_name, u.user_type, u.is_sys_admin, u.is_general_admin, u.is_advanced, u.last_entry,
           p.db_version, p.platform_version
      from dbo.sys_users u left join dbo.sys_project_class p on true
     where u.login = session_user
$$;

-- Registers the sign-in of the role (in the given language): who the role is, with the time of its previous sign-in.
-- A user locked in the administration (its dbo.users row of users_list.sql disabled, or its login_locked of admin_users.sql)
-- is refused with invalid_authorization_specification (28000), as PostgreSQL refuses a role that may not log in.
create or replace function dbo.register_login(v_clocale varchar)
returns table (id integer, link integer, name varchar, full_name varchar, user_type integer, is_sys_admin boolean,
               is_general_admin boolean, is_advanced boolean, last_entry timestamp, db_version varchar, platform_version varchar)
language plpgsql security definer as $$
begin
    if to_regclass('dbo.users') is not null then
        if exists (select 1 from dbo.user_info() i join dbo.users x on x.link = i.link where x.disabled or (to_jsonb(x) ->> 'login_locked')::boolean) then
            raise exception 'Пользователь заблокирован' using errcode = 'invalid_authorization_specification';
        end if;
    end if;
    return query select * from dbo.user_info();
    update dbo.sys_users u set last_entry = now(), locale = v_clocale where u.login = session_user;
end
$$;

-- Registers the sign-out of the role.
create or replace function dbo.register_logout(v_blicensing boolean)
returns void language sql security definer as $$
    update dbo.sys_users set locale = null where login = session_user
$$;

create or replace function dbo.user_accounts()
returns table (name varchar, description varchar)
language sql stable security definer as $$
    select a.name, a.description from dbo.sys_user_accounts a join dbo.sys_users u on u.id = a.user_id where u.login = session_user
$$;

create or replace function dbo.project_class()
returns table (complex_id integer, complex_name varchar, complex_version varchar, db_version varchar)
language sql stable security definer as $$
    select complex_id, complex_name, complex_version, db_version from dbo.sys_project_class limit 1
$$;

-- The id of the user of the role (CPanel's news account: its news are mail to that id).
create or replace function dbo.user_id(v_login varchar)
returns integer language sql stable security definer as $$
    select id from dbo.sys_users where login = v_login
$$;
