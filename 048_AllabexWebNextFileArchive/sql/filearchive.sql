-- File archive (048): the e-cards and the relations between them. PostgreSQL.
create schema if not exists dbo;

create table if not exists dbo.fa_ecards
(
    link        integer primary key,
    name        text not null,
    folder_link integer
);

-- A card related to a parent card (a file to the card of its document).
create table if not exists dbo.fa_ecard_relations
(
    parent_link  integer not null references dbo.fa_ecards (link) on delete cascade,
    related_link integer not null references dbo.fa_ecards (link) on delete cascade,
    primary key (parent_link, related_link)
);
