-- The check of counterparties against the legal-entity register (EGRUL), as the scheduled job
-- SyncContrAgentWithEGRUL calls it (PostgreSQL: the arguments are named v_<name of the caller's
-- parameter>):
--   dbo.sync_with_egrul_data: the counterparties with an INN not checked since v_ondate (all of
--     them without a date), with the fields the check fills;
--   dbo.rd_sync_egrul_save: writes the checked rows back (v_xdata: the XML of the data set, table
--     tabSEgrul): status (1: found, 2: not found in the register), date of the check, dates of
--     registration and ending, full and short name.
create schema if not exists dbo;

create table if not exists dbo.contr_agent (
    link_contr_agent serial primary key,
    inn              varchar(12),
    name             varchar(1000),
    name_short       varchar(500),
    date_reg         timestamp,
    date_end         timestamp,
    check_status     integer not null default 0,
    date_check       timestamp
);

create or replace function dbo.sync_with_egrul_data(v_ondate timestamp default null)
returns table (link_contr_agent integer, inn varchar, name varchar, name_short varchar, date_reg timestamp,
               date_end timestamp, check_status integer, date_check timestamp)
language sql as $$
    select c.link_contr_agent, c.inn, c.name, c.name_short, c.date_reg, c.date_end, c.check_status, c.date_check
      from dbo.contr_agent c
     where coalesce(c.inn, '') <> ''
       and (v_ondate is null or c.date_check is null or c.date_check < v_ondate)
     order by c.link_contr_agent;
$$;

create or replace function dbo.rd_sync_egrul_save(v_xdata text)
returns void
language sql as $$
    update dbo.contr_agent c
       set check_status = x.check_status, date_check = x.date_check, date_reg = x.date_reg,
           date_end = x.date_end, name = coalesce(x.name, c.name), name_short = coalesce(x.name_short, c.name_short)
      from xmltable('//tabSEgrul' passing xmlparse(document v_xdata)
                    columns link_contr_agent integer path 'link_contr_agent', check_status integer path 'check_status',
                            date_check timestamp path 'date_check', date_reg timestamp path 'date_reg',
                            date_end timestamp path 'date_end', name text path 'name', name_short text path 'name_short') x
     where c.link_contr_agent = x.link_contr_agent;
$$;
