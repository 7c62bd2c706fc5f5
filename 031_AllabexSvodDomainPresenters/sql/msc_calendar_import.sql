-- The runs of the scheduled import of the production calendar (ImportMscCalendar, through 132's
-- LoadDataProxy.MscCalendarAsync); no part names the table or the procedure, so they are named after the
-- job (PostgreSQL, the arguments are named v_<name>). The format of the calendar message is shown in no
-- part, so the message is kept as it was read:
--   dbo.msc_calendar_import: one row per run (status 2: read, with the message; 3: failed, with the error);
--   dbo.msc_calendar_import_save: records a run.
create schema if not exists dbo;

create table if not exists dbo.msc_calendar_import (
    link_msc_calendar_import serial primary key,
    import_date              timestamp not null default now(),
    status                   integer not null,
    data                     text
);

create or replace function dbo.msc_calendar_import_save(v_status integer, v_data text)
returns void
language sql as $$
    insert into dbo.msc_calendar_import (status, data) values (v_status, v_data);
$$;
