-- The files of the application kept in the database (132's DomainModels.Admin.SvodFileListModel
-- behind 031's Presenters/Admin/SvodFileListPresenter, the help files and the protocols of the
-- checks): a file by name, its date and its content. No part names this table and these procedures:
-- they are named here after the screen's job. PostgreSQL: the arguments are named
-- v_<name of the caller's parameter>.
create schema if not exists dbo;

create table if not exists dbo.svod_file (
    link_file serial primary key,
    file_name varchar(500) not null,
    file_date timestamp not null default now(),
    file_size bigint,
    content   bytea
);

-- the latest file of the name (without its content)
create or replace function dbo.svod_file_find(v_file_name varchar)
returns table (link_file integer, file_name varchar, file_date timestamp, file_size bigint)
language sql as $$
    select f.link_file, f.file_name, f.file_date, f.file_size from dbo.svod_file f
    where lower(f.file_name) = lower(v_file_name) order by f.file_date desc, f.link_file desc limit 1;
$$;

-- the content of the latest file of the name
create or replace function dbo.svod_file_get(v_file_name varchar)
returns table (link_file integer, file_date timestamp, content bytea)
language sql as $$
    select f.link_file, f.file_date, f.content from dbo.svod_file f
    where lower(f.file_name) = lower(v_file_name) order by f.file_date desc, f.link_file desc limit 1;
$$;

-- writes the new files (FILE_NAME, FILE_DATE, FILE_SIZE, CONTENT as Base64); returns no rows (no errors)
create or replace function dbo.svod_file_save(v_xdata text)
returns table (error text)
language plpgsql as $$
begin
    insert into dbo.svod_file (file_name, file_date, file_size, content)
    select t.file_name, coalesce(t.file_date, now()), t.file_size, decode(t.content, 'base64')
    from xmltable('/*/*' passing cast(v_xdata as xml) columns file_name varchar path 'FILE_NAME', file_date timestamp path 'FILE_DATE',
        file_size bigint path 'FILE_SIZE', content text path 'CONTENT') t;
    return;
end;
$$;

-- the list of the files (the screen's records, without their content; the entity and date the list is read with are not used)
create or replace function dbo.svod_file_list(v_entity_id text default null, v_date text default null, v_links text default null)
returns table (link integer, file_name varchar, file_date timestamp, file_size bigint)
language sql as $$
    select f.link_file, f.file_name, f.file_date, f.file_size from dbo.svod_file f
    where v_links is null or f.link_file = any (string_to_array(v_links, ',')::integer[]) order by f.file_name, f.file_date desc;
$$;

-- deletes the files of the links (the records deleted on the list)
create or replace function dbo.svod_file_delete(v_links text)
returns void
language sql as $$
    delete from dbo.svod_file where link_file = any (string_to_array(v_links, ',')::integer[]);
$$;
