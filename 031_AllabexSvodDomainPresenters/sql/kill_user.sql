-- The ending of a user's sessions from the list of users (132's LoadDataModel2.KillUser, the command
-- KILL_USERS of the users' administration). No part names it, so it is named after the job (PostgreSQL,
-- the arguments are named v_<name>):
--   dbo.kill_user(v_login): ends the sessions of the data base's user v_login (all but the caller's own);
--     one row per session: its process and whether it ended.
create schema if not exists dbo;

drop function if exists dbo.kill_user(text);
create or replace function dbo.kill_user(v_login text)
returns table (pid integer, terminated boolean)
language sql as $$
    select a.pid, pg_terminate_backend(a.pid)
      from pg_stat_activity a
     where a.usename = v_login and a.pid <> pg_backend_pid();
$$;
