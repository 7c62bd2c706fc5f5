-- The extra data sources of a database (AltDataSources/Get, LoadAdditionalNavigatorTree; 087's DataSourcesModel): other
-- databases the user works with beside the main one, each by its connection text ("DataSourceType=PostgreSql;Host=...;
-- Database=...", signed in to with the main connection's role and password), or an application service by its address;
-- its complex, and the complexes of its connection (one bit each). The table's name is ours.
create schema if not exists dbo;

create table if not exists dbo.data_sources (
    id           integer primary key,
    name         varchar(250) not null,
    complex_id   integer,
    connection   varchar(1000),
    complex_mask bigint not null default 0,
    service_url  varchar(1000)
);
