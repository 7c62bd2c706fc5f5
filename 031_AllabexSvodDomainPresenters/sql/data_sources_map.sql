-- The map of the databases (132's DomainModels.SvodDataSourcesMap): the external databases linked
-- to the main one and the budgets and organisations whose data each keeps. No part names these
-- tables and procedures: they are named here after the map's job. PostgreSQL.
create schema if not exists dbo;

create table if not exists dbo.external_source (
    link_database serial primary key,
    name          varchar(500) not null,
    server        varchar(500) not null,
    database_name varchar(500) not null
);

create table if not exists dbo.external_source_org (
    link_database     integer not null,
    link_budget       integer not null,
    link_organization integer not null,
    primary key (link_database, link_budget, link_organization)
);

create or replace function dbo.get_external_sources()
returns table (link_database integer, name varchar, server varchar, database_name varchar)
language sql as $$
    select s.link_database, s.name, s.server, s.database_name from dbo.external_source s order by s.link_database;
$$;

create or replace function dbo.get_external_source_orgs()
returns table (link_database integer, link_budget integer, link_organization integer)
language sql as $$
    select o.link_database, o.link_budget, o.link_organization from dbo.external_source_org o;
$$;
