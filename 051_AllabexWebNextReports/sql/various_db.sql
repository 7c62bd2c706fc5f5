-- Printing a report from other databases (Allabex.Reports.DomainObjects.Adapters.PrintFromVariousDBAdapter),
-- beside reports.sql (whose dbo.get_val it uses).

-- The other databases a report can take data from: for one report (obj_code) or for all (null); a
-- database of another financial year (fin_year) gets the report's dates moved to that year. Link 0 is
-- the report's own database.
create table various_dbs (
    link     integer primary key,
    obj_code varchar(100),
    server   varchar(250),
    db       varchar(250) not null,
    fin_year integer
);

-- The saved variants of the reports (is_maket false) and layouts (is_maket true) of this database.
create table report_variants (
    link     serial primary key,
    obj_code varchar(100) not null,
    code     varchar(100) not null,
    name     varchar(250) not null,
    is_maket boolean not null default false
);

-- The users of this database by their database login, and dbo.user_info, the user of the connection
-- as RegistrationModel.GetUserTypeAsync reads it; the versions are the settings DB_VERSION and
-- PLATFORM_VERSION of the object SYSTEM.
create schema if not exists dbo;

create table if not exists dbo.user_logins (
    login            text primary key,
    id               integer not null,
    link             integer not null,
    name             text not null,
    full_name        text,
    user_type        integer not null default 0,
    is_sys_admin     boolean not null default false,
    is_general_admin boolean not null default false,
    is_advanced      boolean not null default false,
    last_entry       timestamp
);

create or replace function dbo.user_info()
returns table (id integer, link integer, name text, full_name text, user_type integer, is_sys_admin boolean,
               is_general_admin boolean, is_advanced boolean, last_entry timestamp, db_version text, platform_version text)
language sql stable as $$
    select u.id, u.link, u.name, u.full_name, u.user_type, u.is_sys_admin, u.is_general_admin, u.is_advanced, u.last_entry,
           dbo.get_val('SYSTEM', 'DB_VERSION'), dbo.get_val('SYSTEM', 'PLATFORM_VERSION')
    from dbo.user_logins as u
    where u.login = session_user;
$$;
