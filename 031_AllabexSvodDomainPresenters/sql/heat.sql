-- The cards of the orders and protocols of the heat tariffs (132's DictionaryHeatPrikazEditModel and
-- DictionaryHeatProtocolEditModel) with their attached files; no part names these objects, so they
-- are named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.heat_prikaz, dbo.heat_prikaz_file: the orders (number, date, protocol, group) and their files;
--   dbo.heat_prikaz_get: two result sets, the order v_link_prikaz and its files;
--   dbo.heat_prikaz_save: writes an order and its files (v_xdata: the XML of the data set, tables
--     tabHeatPrikaz and tabHeatPrikazFile, the content in base64); an order with no link is added (as
--     the record of the orders' list, the generic list DICTIONARY_HEAT_PRIKAZ, of its link) and its new
--     files go to it (a file sent again is stored once); returns its link;
--   dbo.heat_protocol, dbo.heat_protocol_file, dbo.heat_protocol_get, dbo.heat_protocol_save: the same
--     for the protocols (number, date; the list SVOD_HEAT_PROTOCOL).
create schema if not exists dbo;

create table if not exists dbo.heat_prikaz (
    link_prikaz     serial primary key,
    number          varchar(100),
    date            timestamp,
    link_protocol   integer,
    number_protocol varchar(100),
    date_protocol   timestamp,
    link_group      integer,
    "group"         varchar(100)
);

create table if not exists dbo.heat_prikaz_file (
    link_file   serial primary key,
    link_prikaz integer not null references dbo.heat_prikaz on delete cascade,
    file_name   varchar(500) not null,
    data        bytea
);

create table if not exists dbo.heat_protocol (
    link_protocol serial primary key,
    number        varchar(100),
    date          timestamp
);

create table if not exists dbo.heat_protocol_file (
    link_file     serial primary key,
    link_protocol integer not null references dbo.heat_protocol on delete cascade,
    file_name     varchar(500) not null,
    data          bytea
);

create or replace function dbo.heat_prikaz_get(v_link_prikaz integer)
returns setof refcursor
language plpgsql as $$
declare c1 refcursor; c2 refcursor;
begin
    open c1 for select p.* from dbo.heat_prikaz p where p.link_prikaz = v_link_prikaz;
    return next c1;
    open c2 for select f.link_file, f.link_prikaz, f.file_name, f.data from dbo.heat_prikaz_file f
                 where f.link_prikaz = v_link_prikaz order by f.link_file;
    return next c2;
end $$;

drop function if exists dbo.heat_prikaz_save(text);
create or replace function dbo.heat_prikaz_save(v_xdata text)
returns integer
language plpgsql as $$
declare v_link integer;
begin
    select x.link_prikaz into v_link
      from xmltable('//tabHeatPrikaz' passing xmlparse(document v_xdata) columns link_prikaz integer path 'link_prikaz') x;
    if v_link is null then
        -- a new order is also a record of the orders' list (DICTIONARY_HEAT_PRIKAZ: base_dictionary.sql), under the same link
        insert into dbo.base_dictionary_row (entity_id) values ('DICTIONARY_HEAT_PRIKAZ') returning link into v_link;
        insert into dbo.heat_prikaz (link_prikaz, number, date, link_protocol, number_protocol, date_protocol, link_group, "group")
        select v_link, x.number, x.date, x.link_protocol, x.number_protocol, x.date_protocol, x.link_group, x.grp
          from xmltable('//tabHeatPrikaz' passing xmlparse(document v_xdata)
                        columns number varchar path 'number', date timestamp path 'date', link_protocol integer path 'link_protocol',
                                number_protocol varchar path 'number_protocol', date_protocol timestamp path 'date_protocol',
                                link_group integer path 'link_group', grp varchar path 'group') x;
    else
        update dbo.heat_prikaz p
           set number = x.number, date = x.date, link_protocol = x.link_protocol, number_protocol = x.number_protocol,
               date_protocol = x.date_protocol, link_group = x.link_group, "group" = x.grp
          from xmltable('//tabHeatPrikaz' passing xmlparse(document v_xdata)
                        columns number varchar path 'number', date timestamp path 'date', link_protocol integer path 'link_protocol',
                                number_protocol varchar path 'number_protocol', date_protocol timestamp path 'date_protocol',
                                link_group integer path 'link_group', grp varchar path 'group') x
         where p.link_prikaz = v_link;
    end if;
    insert into dbo.heat_prikaz_file (link_prikaz, file_name, data)
    select v_link, x.file_name, decode(x.data, 'base64')
      from xmltable('//tabHeatPrikazFile' passing xmlparse(document v_xdata)
                    columns link_file integer path 'link_file', file_name varchar path 'file_name', data text path 'data') x
     where x.link_file is null
       -- a file sent again by the open card (its row keeps no link) is stored once
       and not exists (select 1 from dbo.heat_prikaz_file f where f.link_prikaz = v_link and f.file_name = x.file_name and f.data = decode(x.data, 'base64'));
    return v_link;
end $$;

create or replace function dbo.heat_protocol_get(v_link_protocol integer)
returns setof refcursor
language plpgsql as $$
declare c1 refcursor; c2 refcursor;
begin
    open c1 for select p.* from dbo.heat_protocol p where p.link_protocol = v_link_protocol;
    return next c1;
    open c2 for select f.link_file, f.link_protocol, f.file_name, f.data from dbo.heat_protocol_file f
                 where f.link_protocol = v_link_protocol order by f.link_file;
    return next c2;
end $$;

drop function if exists dbo.heat_protocol_save(text);
create or replace function dbo.heat_protocol_save(v_xdata text)
returns integer
language plpgsql as $$
declare v_link integer;
begin
    select x.link_protocol into v_link
      from xmltable('//tabHeatProtocol' passing xmlparse(document v_xdata) columns link_protocol integer path 'link_protocol') x;
    if v_link is null then
        -- a new protocol is also a record of the protocols' list (SVOD_HEAT_PROTOCOL: base_dictionary.sql), under the same link
        insert into dbo.base_dictionary_row (entity_id) values ('SVOD_HEAT_PROTOCOL') returning link into v_link;
        insert into dbo.heat_protocol (link_protocol, number, date)
        select v_link, x.number, x.date
          from xmltable('//tabHeatProtocol' passing xmlparse(document v_xdata)
                        columns number varchar path 'number', date timestamp path 'date') x;
    else
        update dbo.heat_protocol p set number = x.number, date = x.date
          from xmltable('//tabHeatProtocol' passing xmlparse(document v_xdata)
                        columns number varchar path 'number', date timestamp path 'date') x
         where p.link_protocol = v_link;
    end if;
    insert into dbo.heat_protocol_file (link_protocol, file_name, data)
    select v_link, x.file_name, decode(x.data, 'base64')
      from xmltable('//tabHeatProtocolFile' passing xmlparse(document v_xdata)
                    columns link_file integer path 'link_file', file_name varchar path 'file_name', data text path 'data') x
     where x.link_file is null
       -- a file sent again by the open card (its row keeps no link) is stored once
       and not exists (select 1 from dbo.heat_protocol_file f where f.link_protocol = v_link and f.file_name = x.file_name and f.data = decode(x.data, 'base64'));
    return v_link;
end $$;
