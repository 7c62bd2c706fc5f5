-- The protocol of the scheduled batch import of reports from a folder (Svod.BatchImportReports.Auto:
-- BatchImportReportsTask.SaveLog, through 132's SaveDataModel2.SaveData with the procedure
-- RD_PLANNER_BATCH_IMPORT_LOG_SAVE the task names without a schema, so it is in the default one); the
-- table is named after the job (PostgreSQL):
--   dbo.planner_batch_import_log: one line per run (its time, the protocol's HTML);
--   rd_planner_batch_import_log_save(v_vprotocol): adds the protocol of a run.
create schema if not exists dbo;

create table if not exists dbo.planner_batch_import_log (
    link        serial primary key,
    import_date timestamp not null default now(),
    protocol    text
);

create or replace function rd_planner_batch_import_log_save(v_vprotocol text)
returns void
language sql as $$
    insert into dbo.planner_batch_import_log (protocol) values (v_vprotocol);
$$;
