-- Applications of the agreement registry (AgreementRegistryAppsController: AgreementRegistryAppsModel): each
-- application's record and the path of its stored file (dbo.agreement_registry_apps).
create schema if not exists dbo;

create table if not exists dbo.agreement_registry_apps (
    link      serial primary key,
    name      varchar(250),
    file_path varchar(1000)
);

-- Sets the file path of the application v_nlink; changed: 1 when it exists, else 0.
create or replace function dbo.agreement_registry_apps_update_path(v_nlink integer, v_cfilepath varchar)
returns table (changed integer)
language plpgsql as $$
declare
    v_changed integer;
begin
    update dbo.agreement_registry_apps set file_path = v_cfilepath where link = v_nlink;
    get diagnostics v_changed = row_count;
    return query select v_changed;
end
$$;

grant select, update on dbo.agreement_registry_apps to public;
