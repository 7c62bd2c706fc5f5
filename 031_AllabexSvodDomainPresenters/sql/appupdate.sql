-- The update tables of the application updater (their names and columns are part 058's:
-- DbUpdater/UpdateDbService), as the update manager screen (SvodUpdateManagerModel) reads and writes them.
create schema if not exists dbo;

create table if not exists dbo.appupdate_APP (
    ID serial primary key,
    NAME varchar(255) not null,
    VERSION varchar(50) not null,
    UPDATED timestamp,
    ADMIN varchar(255),
    HISTORY text,
    IS_UPDATING int not null default 0
);

create table if not exists dbo.appupdate_APPFILES (
    APP int not null references dbo.appupdate_APP (ID),
    NAME varchar(1024) not null,
    SIZE bigint,
    DATETIME timestamp,
    ATTRIBUTES int,
    FILE_VERSION varchar(50),
    CHECKSUM varchar(255),
    IS_DIRECTORY int not null default 0,
    CONTENTS bytea,
    primary key (APP, NAME)
);

create table if not exists dbo.appupdate_DBSCRIPTS (
    FULL_NAME varchar(1024) primary key,
    NAME varchar(255) not null,
    DATE timestamp not null,
    TEXT text,
    ENCODING varchar(50),
    DESCRIPTION text,
    MIN_DB_VERSION varchar(50),
    MAX_DB_VERSION varchar(50),
    AUTHOR varchar(255),
    EXECUTED int not null default 0,
    ADMIN int not null default 0
);
