-- Registration log (NRD) of the service modules: the protocol (xml) of each module record, and the
-- xslt template that shows the protocols of an object as html (NrdLogAdapter).
create schema if not exists dbo;

create table if not exists dbo.nrd_log (
    obj_code varchar(100) not null,
    link integer not null,
    protocol text not null,
    primary key (obj_code, link)
);

create table if not exists dbo.nrd_xslt (
    obj_code varchar(100) primary key,
    template text not null
);
