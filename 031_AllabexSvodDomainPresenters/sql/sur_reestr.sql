-- The register of state registration certificates loaded from the portal's OData list (031's
-- RPNSURTasks.LoadReestrFromEES through 132's DomainModels.EOD.SUR.SURModel.GetReestrId/SaveReestr):
-- one row per entry, its ID and all its fields as JSON. No part names this table or these procedures:
-- they are named here after the job. PostgreSQL.
create schema if not exists dbo;

create table if not exists dbo.sur_reestr (
    id   integer primary key,
    data jsonb
);

create or replace function dbo.sur_reestr_last_id()
returns integer
language sql as $$
    select max(r.id) from dbo.sur_reestr r;
$$;

create or replace function dbo.sur_reestr_save(v_id integer, v_data text)
returns void
language sql as $$
    insert into dbo.sur_reestr (id, data) values (v_id, cast(v_data as jsonb))
    on conflict (id) do update set data = excluded.data;
$$;
