-- Stands in for the part of the GAR database that 001 Allabex.ServiceFias creates when it loads the GAR
-- archives (GarFormat: AS_ADDR_OBJ_, AS_ADM_HIERARCHY_, AS_MUN_HIERARCHY_), the tables stubs/GarService reads.
-- A database loaded by 001 already has them (with its rum index on searchtext).
create table if not exists addr_obj (
    id bigint constraint pk_addr_obj primary key, objectid bigint, objectguid uuid, changeid bigint,
    name character varying(250), typename character varying(50), level character varying(2), opertypeid integer,
    previd bigint, nextid bigint, updatedate date, startdate date, enddate date, isactual integer, isactive integer,
    regionid bigint, searchtext tsvector);
create index if not exists ix_addr_obj_objectid on addr_obj (objectid);
create index if not exists ix_addr_obj_objectguid on addr_obj (objectguid);

create table if not exists adm_hierarchy (
    id bigint constraint pk_adm_hierarchy primary key, objectid bigint, parentobjid bigint, changeid bigint,
    regioncode character varying(4), areacode character varying(4), citycode character varying(4),
    placecode character varying(4), plancode character varying(4), streetcode character varying(4),
    previd bigint, nextid bigint, updatedate date, startdate date, enddate date, isactive integer);
create index if not exists ix_adm_hierarchy_objectid on adm_hierarchy (objectid asc, isactive desc);
create index if not exists ix_adm_hierarchy_parentobjid on adm_hierarchy (parentobjid);

create table if not exists mun_hierarchy (
    id bigint constraint pk_mun_hierarchy primary key, objectid bigint, parentobjid bigint, changeid bigint,
    oktmo character varying(11), previd bigint, nextid bigint, updatedate date, startdate date, enddate date,
    isactive integer);
create index if not exists ix_mun_hierarchy_objectid on mun_hierarchy (objectid);
create index if not exists ix_mun_hierarchy_parentobjid on mun_hierarchy (parentobjid);
