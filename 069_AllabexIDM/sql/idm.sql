-- IDM database of the identity management module (069), PostgreSQL, in its plainest working form:
-- the settings read through dbo.get_val / dbo.get_val_case, the event pool, the temporary links of
-- invitation e-mails and the password dates of the users.
create schema if not exists dbo;

-- Settings: a value of a property (CHAR_VALUE, INT_VALUE, CASE_VALUE, MCASE_VALUE) of an object,
-- for one user or, with user_id null, for all.
create table dbo.obj_values (
    obj_code  text not null,
    prop_code text not null,
    user_id   integer,
    value     text
);

-- The user's own value wins over the common one.
create function dbo.get_val(c_obj text, c_prop text, n_user integer) returns text
language sql stable as $$
    select value from dbo.obj_values
    where obj_code = c_obj and prop_code = c_prop and (user_id = n_user or user_id is null)
    order by user_id nulls last
    limit 1
$$;

-- The value as a number (a choice of a list); null when it is none.
create function dbo.get_val_case(c_obj text, c_prop text, n_user integer) returns integer
language sql stable as $$
    select case when v ~ '^-?[0-9]+$' then v::integer end from dbo.get_val(c_obj, c_prop, n_user) v
$$;

-- Event pool: what to do with an account at the identity service (url). status is null while the
-- event waits; last_status keeps the status an event had before it was put back to wait.
create table dbo.idm_events (
    link          serial primary key,
    events        text not null,
    url           text,
    status        integer,
    last_status   integer,
    error_msg     text,
    processed     timestamptz,
    loginame      text,
    pwd_hashbytes text,
    fio           text,
    surname       text,
    name          text,
    patronymic    text,
    locked        text,
    post          text,
    phone         text,
    email         text,
    entity_code   text,
    note          text,
    certsn        text,
    certissuer    text,
    mask_entry    integer
);

-- Temporary links of the e-mails that let a user set a password.
create table dbo.idm_temp_links (
    link    serial primary key,
    login   text not null,
    hash    text not null unique,
    expires timestamptz not null
);

-- When each user last set a password; with the lifetime of a password in days
-- (get_val('IDM_PWD_LIFETIME', 'INT_VALUE')) it tells whose password has expired.
create table dbo.idm_users (
    loginame text primary key,
    fio      text,
    email    text,
    pwd_date timestamptz not null
);
