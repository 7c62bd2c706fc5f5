-- The editor of the system journal's modes, events and bands (SystemJournalEditorModel); no part names
-- these objects, so they are named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.system_journal_mode, dbo.system_journal_event, dbo.system_journal_band: the modes, the events
--     of each mode and the bands of the journal, each switched on or off;
--   dbo.system_journal_mode_get, dbo.system_journal_event_get, dbo.system_journal_band_get: read them;
--   dbo.system_journal_editor_save: writes the changed rows back (v_xdata: the XML of the data set,
--     tables tabModes, tabEvents, tabBands, each row with its link and its "enabled" mark).
create schema if not exists dbo;

create table if not exists dbo.system_journal_mode (
    link    serial primary key,
    code    varchar(100) not null unique,
    name    varchar(500),
    enabled boolean not null default true
);

create table if not exists dbo.system_journal_event (
    link      serial primary key,
    link_mode integer not null references dbo.system_journal_mode (link) on delete cascade,
    code      varchar(100) not null,
    name      varchar(500),
    enabled   boolean not null default true
);

create table if not exists dbo.system_journal_band (
    link    serial primary key,
    code    varchar(100) not null unique,
    name    varchar(500),
    enabled boolean not null default true
);

create or replace function dbo.system_journal_mode_get()
returns table (link integer, code varchar, name varchar, enabled boolean)
language sql as $$
    select m.link, m.code, m.name, m.enabled from dbo.system_journal_mode m order by m.code;
$$;

create or replace function dbo.system_journal_event_get()
returns table (link integer, link_mode integer, code varchar, name varchar, enabled boolean)
language sql as $$
    select e.link, e.link_mode, e.code, e.name, e.enabled from dbo.system_journal_event e order by e.link_mode, e.code;
$$;

create or replace function dbo.system_journal_band_get()
returns table (link integer, code varchar, name varchar, enabled boolean)
language sql as $$
    select b.link, b.code, b.name, b.enabled from dbo.system_journal_band b order by b.code;
$$;

create or replace function dbo.system_journal_editor_save(v_xdata text)
returns void
language sql as $$
    update dbo.system_journal_mode m set enabled = x.enabled
      from xmltable('//tabModes' passing xmlparse(document v_xdata)
                    columns link integer path 'link', enabled boolean path 'enabled') x
     where m.link = x.link;
    update dbo.system_journal_event e set enabled = x.enabled
      from xmltable('//tabEvents' passing xmlparse(document v_xdata)
                    columns link integer path 'link', enabled boolean path 'enabled') x
     where e.link = x.link;
    update dbo.system_journal_band b set enabled = x.enabled
      from xmltable('//tabBands' passing xmlparse(document v_xdata)
                    columns link integer path 'link', enabled boolean path 'enabled') x
     where b.link = x.link;
$$;
