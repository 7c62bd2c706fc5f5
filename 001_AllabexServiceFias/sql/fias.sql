-- Tables of the ФИАС database that the look-up API reads, as FiasFormat creates them on a full
-- load, with the key names (pk_<table>) that the loader drops and adds again around a full load.
-- The service tables history and log are created by the service at start (CreateStructure).
-- The ГАР database needs no script: its tables come with its first full load (the rum extension
-- must be installable there: Debian package postgresql-NN-rum).

create table if not exists public.addrobj (
    aoid uuid constraint pk_addrobj primary key,
    aoguid uuid,
    parentguid uuid,
    regioncode character varying(2),
    areacode character varying(3),
    citycode character varying(3),
    placecode character varying(3),
    plancode character varying(4),
    streetcode character varying(4),
    code character varying(17),
    formalname character varying(120),
    offname character varying(120),
    shortname character varying(10),
    okato character varying(11),
    oktmo character varying(11),
    aolevel integer,
    postalcode character varying(6),
    updatedate date,
    actstatus integer);

create table if not exists public.house (
    houseid uuid constraint pk_house primary key,
    houseguid uuid,
    aoguid uuid,
    housenum character varying(20),
    buildnum character varying(10),
    strucnum character varying(10),
    eststatus integer,
    strstatus integer,
    okato character varying(11),
    oktmo character varying(11),
    postalcode character varying(6),
    cadnum character varying(100),
    divtype integer,
    updatedate date,
    enddate date);

create table if not exists public.room (
    roomid uuid constraint pk_room primary key,
    roomguid uuid,
    houseguid uuid,
    flatnumber character varying(50),
    flattype integer,
    roomnumber character varying(50),
    roomtypeid integer,
    cadnum character varying(100),
    postalcode character varying(6),
    updatedate date,
    nextid uuid);

create table if not exists public.socrbase (
    kod_t_st character varying(4) constraint pk_socrbase primary key,
    level integer,
    scname character varying(10),
    socrname character varying(50));

create table if not exists public.eststat (eststatid integer constraint pk_eststat primary key, name character varying(60), shortname character varying(20));
create table if not exists public.strstat (strstatid integer constraint pk_strstat primary key, name character varying(60), shortname character varying(20));
create table if not exists public.flattype (fltypeid integer constraint pk_flattype primary key, name character varying(60), shortname character varying(20));
create table if not exists public.roomtype (rmtypeid integer constraint pk_roomtype primary key, name character varying(60), shortname character varying(20));
