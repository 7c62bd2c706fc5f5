-- The system monitor (132's DomainModels.Admin.SvodMonitorModel behind 031's
-- Presenters/Admin/SvodMonitorPresenter): the log of each mode of the monitor. No part names this
-- table and procedure: they are named here after the screen's job. PostgreSQL: the arguments are
-- named v_<name of the caller's parameter>; the dates come as ISO text (empty: no bound).
create schema if not exists dbo;

create table if not exists dbo.svod_monitor_log (
    link       serial primary key,
    code       varchar(100) not null,
    event_date timestamp not null default now(),
    login      varchar(100),
    message    text
);

-- the log of the mode over the period
create or replace function dbo.svod_monitor_get(v_code varchar, v_begin_date varchar default null, v_end_date varchar default null)
returns table (link integer, event_date timestamp, login varchar, message text)
language sql as $$
    select l.link, l.event_date, l.login, l.message from dbo.svod_monitor_log l
    where l.code = v_code
      and (nullif(v_begin_date, '') is null or l.event_date >= v_begin_date::timestamp)
      and (nullif(v_end_date, '') is null or l.event_date <= v_end_date::timestamp)
    order by l.event_date;
$$;
