-- Internal mail of the application database (PostgreSQL), as the mail adapters read and write it
-- (DomainObjects/Adapters/MailManager: MailGroupAdapter, MailListAdapter, MailEditAdapter,
-- MailDbInfoAdapter). A message has its addressees (the sender as type 0, each recipient as
-- type 1, with the recipient's read and deleted marks), its attached files and related documents.
create schema if not exists dbo;

create table if not exists dbo.mail_messages (
    id          serial primary key,
    mail_date   timestamp not null default now(),
    theme       varchar(500),
    body        text,
    state       integer not null default 0,
    mail_type   integer not null default 0,
    is_draft    boolean not null default false,
    sign_hash   text,
    signature   text,
    signer      varchar(250),
    sign_serial varchar(250),
    sign_period varchar(250),
    sign_date   timestamp
);

create table if not exists dbo.mail_addressees (
    mail_id         integer not null references dbo.mail_messages (id) on delete cascade,
    addressee_type  integer not null,
    uid             integer not null,
    addressee_name  varchar(250),
    addressee_group varchar(250),
    address         varchar(250),
    is_system       boolean not null default false,
    is_read         boolean not null default false,
    deleted         boolean not null default false
);

create table if not exists dbo.mail_files (
    id      serial primary key,
    mail_id integer not null references dbo.mail_messages (id) on delete cascade,
    name    varchar(500) not null,
    data    bytea
);

create table if not exists dbo.mail_documents (
    mail_id  integer not null references dbo.mail_messages (id) on delete cascade,
    obj_code varchar(100),
    doc_id   varchar(100),
    name     varchar(500)
);
