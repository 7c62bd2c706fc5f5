-- Object registry of the application database (PostgreSQL), as the core adapters read it:
-- DocumentSettingsAdapter (dbo.sys_objects, dbo.sys_object_tables), DocumentEditSchemaAdapter
-- (dbo.sys_object_controls), DocumentEditAdapter and DictionaryAdapter (the procedures the registry
-- names), UsersGroupsAdapter (dbo.users) and ServiceModuleAdapter (dbo.eds_signatures).
create schema if not exists dbo;

-- An object: its title, close codes, and the procedures that return its list and one record
-- (the record's tables as cursors, in the order of dbo.sys_object_tables), and the functions that
-- check, save and finalize a record (SaveDocumentAdapter).
create table if not exists dbo.sys_objects (
    obj_code          varchar(100) primary key,
    title             varchar(250),
    close_code        varchar(100),
    close_code_unique varchar(100),
    list_proc         varchar(250),
    edit_proc         varchar(250),
    control_proc      varchar(250),
    save_proc         varchar(250),
    finalize_proc     varchar(250),
    modify_time       timestamp not null default now()
);

-- The tables of an object's document, in order (from 1), with the column that keys their rows.
create table if not exists dbo.sys_object_tables (
    obj_code          varchar(100) not null references dbo.sys_objects (obj_code),
    orders            integer not null,
    name              varchar(100) not null,
    key_field         varchar(100),
    close_code        varchar(100),
    close_code_unique varchar(100),
    type              varchar(50),
    primary key (obj_code, orders)
);

-- The controls of an object's form. A link field shows column_name and keeps the record's link
-- in key_column, a record of the object dict_code; attributes are the control's own
-- ("name=value;...", e.g. "allowempty=false").
create table if not exists dbo.sys_object_controls (
    obj_code    varchar(100) not null,
    name        varchar(100) not null,
    table_name  varchar(100),
    column_name varchar(100),
    caption     varchar(250),
    asptype     varchar(50),
    field_alias integer,
    orders      integer not null default 0,
    key_column  varchar(100),
    dict_code   varchar(100),
    attributes  varchar(1000),
    primary key (obj_code, name)
);

-- Users and their groups (a group is a row with is_group; link_up is the group of a row).
create table if not exists dbo.users (
    link     integer primary key,
    link_up  integer,
    name     varchar(250) not null,
    is_group boolean not null default false,
    disabled boolean not null default false
);

-- Electronic signatures of records of objects.
create table if not exists dbo.eds_signatures (
    obj_code  varchar(100) not null,
    link      integer not null,
    signer    varchar(250),
    sign_time timestamp not null default now(),
    signature text
);
