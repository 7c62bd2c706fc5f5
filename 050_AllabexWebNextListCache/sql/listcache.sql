-- Cache database of the document lists (PostgreSQL): the registry tables of the cached lists
-- (the same script ListCacheService.InitializeAsync runs) and the functions the list filters call.
-- The cache tables themselves (schemas lc<db>_<object>, g_cache*, g_links*, session tables) are
-- created by the list cache as lists are loaded.

create table if not exists ls_databases (
    id serial primary key,
    server varchar,
    database varchar,
    version varchar,
    constraint unique_ls_databases unique (server, database));

create table if not exists ls_users (
    id serial primary key,
    name varchar,
    constraint unique_ls_users unique(name));

create table if not exists ls_objects (
    id serial primary key,
    code varchar,
    constraint unique_ls_objects unique(code));

create table if not exists ls_versions (
    id serial primary key,
    db_id integer,
    object_id integer,
    constraint fk_ls_versions_db foreign key (db_id) references ls_databases (id),
    constraint fk_ls_versions_obj foreign key (object_id) references ls_objects (id));

create table if not exists ls_sessions (
    id bigserial primary key,
    db_id integer,
    object_id integer,
    version_id integer,
    user_id integer,
    session varchar,
    begin_time timestamp,
    end_time timestamp,
    constraint fk_ls_sessions_db foreign key (db_id) references ls_databases (id),
    constraint fk_ls_sessions_obj foreign key (object_id) references ls_objects (id),
    constraint fk_ls_sessions_ver foreign key (version_id) references ls_versions (id),
    constraint fk_ls_sessions_usr foreign key (user_id) references ls_users (id));

-- Text filters of the lists (SqlFilterStringBuilder): upper case of a value, and a match of a
-- value against a regular expression, ignoring case.
create or replace function toupper(value text) returns text
    language sql immutable as $$ select upper(value) $$;

create or replace function ismatch(pattern text, value text) returns boolean
    language sql immutable as $$ select value ~* pattern $$;
