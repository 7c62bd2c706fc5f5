-- The remote database of a synchronisation profile (132's LoadDataModel2.GetDBSyncProfileBudgetTreeHistory,
-- GetDBSyncProfileBudgetTree and GetDBSyncProfileUnidicts, behind 031's DataBaseSyncProfilePresenter): the
-- server, database, login and password the loaders connect to. No part names this procedure: it is named
-- here after the job. PostgreSQL; the table is dbo.db_sync_profile of db_sync_profile.sql.
create schema if not exists dbo;

create or replace function dbo.get_db_sync_profile_connection(v_sync_profile_link integer)
returns table (server varchar, database_name varchar, login varchar, password varchar)
language sql as $$
    select p.server, p.database_name, p.login, p.password from dbo.db_sync_profile p where p.link_sync_profile = v_sync_profile_link;
$$;
