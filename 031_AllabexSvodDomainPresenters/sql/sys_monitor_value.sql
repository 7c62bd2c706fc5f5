-- One value of a record of the log of the system monitor (132's LoadDataModel2.SysMonitorValueByLink, the
-- protocol the monitor shows for a record). No part names it, so it is named after the job (PostgreSQL,
-- the arguments are named v_<name>):
--   dbo.sys_monitor_value_by_link(v_mode, v_column, v_link): the value of the column v_column (e.g.
--     message) of the record v_link of the log of the mode v_mode, as text (value); no row
--     when there is no such record.
-- Runs after svod_monitor.sql (dbo.svod_monitor_log).
create or replace function dbo.sys_monitor_value_by_link(v_mode text, v_column text, v_link text)
returns table (value text)
language plpgsql as $$
begin
    return query execute format('select l.%I::text from dbo.svod_monitor_log l where l.code = $1 and l.link = $2', lower(v_column))
        using v_mode, v_link::integer;
end;
$$;
