-- SQL administrator's database tree (PostgreSQL): what the application database keeps of the
-- server's message servers (and the databases linked to each), its mail server switch and mail
-- profiles, its primary-documents server, its migrations and the log of its updates, as
-- DbListModel (DbAdmin/DomainModels/DbListModel.Admin.cs) and ProjectClassModel.GetDbUpdateInfoAsync read
-- and write them. Databases are linked by their oid on the server (pg_database.oid).
create schema if not exists dbo;

create table if not exists dbo.message_servers (
    name           varchar(128) primary key,
    db_name        varchar(128) not null,
    db_dir         varchar(500),
    query_interval integer not null,
    lifetime       integer not null
);

create table if not exists dbo.message_server_links (
    server_name varchar(128) not null references dbo.message_servers (name) on delete cascade,
    db_oid      integer not null,
    primary key (server_name, db_oid)
);

create table if not exists dbo.mail_server_state (
    is_on boolean not null
);
insert into dbo.mail_server_state (is_on) select false where not exists (select from dbo.mail_server_state);

create table if not exists dbo.mail_profiles (
    profile_name varchar(128) primary key
);

-- server_name is null for a primary-documents database made on the application's own server.
create table if not exists dbo.primary_documents_servers (
    app_db_name     varchar(128) primary key,
    db_name         varchar(128) not null,
    server_name     varchar(250),
    remote_username varchar(128),
    remote_password varchar(250),
    path            varchar(500)
);

-- Scripts to bring the database up to date, run in id order; applied_at is set when one went through.
create table if not exists dbo.migrations (
    id         varchar(128) primary key,
    script     text not null,
    applied_at timestamp
);

create table if not exists dbo.db_update_log (
    id          serial primary key,
    update_guid varchar(36) not null,
    kind        varchar(50),
    message     text
);
