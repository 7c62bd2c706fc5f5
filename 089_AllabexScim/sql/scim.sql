-- Users and groups of the application that the SCIM services read and provision (PostgreSQL).
create table if not exists app_groups
(
    entity_code varchar(128) primary key,
    name        varchar(256) not null
);

create table if not exists app_users
(
    loginame        varchar(128) primary key,
    id_account_name varchar(256),
    pwd_hashbytes   varchar(512),
    fio             varchar(256),
    locked          boolean not null default false,
    post            varchar(256),
    phone           varchar(64),
    email           varchar(256),
    note            text,
    certsn          varchar(128),
    certissuer      varchar(512),
    avatar          text,
    complex_id      integer
);

create table if not exists app_user_groups
(
    loginame    varchar(128) not null references app_users (loginame) on update cascade on delete cascade,
    entity_code varchar(128) not null references app_groups (entity_code),
    primary key (loginame, entity_code)
);

-- Id of the application complex; one row.
create table if not exists app_complex
(
    id integer not null
);
