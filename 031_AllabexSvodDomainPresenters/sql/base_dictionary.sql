-- The generic list of a system dictionary (132's BaseDictionaryModel), as its model calls it; no part
-- names these objects, so they are named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.svod_entity: the description of an entity (title, code column, time stamp, batch read, progress bar);
--   dbo.svod_entity_get: the description of one entity;
--   dbo.base_dictionary_row: the records of the entities (link, code, name, validity);
--   dbo.base_dictionary_get: the records of an entity valid on v_date (all without one), only the
--     links of v_links (comma separated) when given;
--   dbo.base_dictionary_save: writes the changed records back (v_xdata: the XML of the data set,
--     table tabBaseDictionary, each record with its entity); a record with no link is added, unless
--     its entity has a record of the same code and start (then that one is updated);
--   dbo.base_dictionary_delete: deletes the records of the entity v_entity_id of the links v_links (comma separated) deleted on the screen
--     (of a list whose card writes a table of its own, the card's row too).
--   dbo.html_template, dbo.html_template_get: the HTML templates of the control-sum views by their code.
create schema if not exists dbo;

create table if not exists dbo.svod_entity (
    entity_id            varchar(100) primary key,
    title                varchar(500),
    close_code           varchar(100),
    time_stamp           varchar(50),
    load_by_local_db     boolean not null default false,
    support_progress_bar boolean not null default false,
    visual_schema        text
);

create table if not exists dbo.base_dictionary_row (
    link       serial primary key,
    entity_id  varchar(100) not null,
    code       varchar(100),
    name       varchar(1000),
    date_begin timestamp,
    date_end   timestamp
);

create or replace function dbo.svod_entity_get(v_entity_id text)
returns table (entity_id varchar, title varchar, close_code varchar, time_stamp varchar, load_by_local_db boolean,
               support_progress_bar boolean, visual_schema text)
language sql as $$
    select e.entity_id, e.title, e.close_code, e.time_stamp, e.load_by_local_db, e.support_progress_bar, e.visual_schema
      from dbo.svod_entity e
     where e.entity_id = v_entity_id;
$$;

create or replace function dbo.base_dictionary_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp)
language sql as $$
    select r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end
      from dbo.base_dictionary_row r
     where r.entity_id = v_entity_id
       and (v_date is null or ((r.date_begin is null or r.date_begin <= v_date::timestamp)
                               and (r.date_end is null or r.date_end > v_date::timestamp)))
       and (v_links is null or r.link = any (string_to_array(v_links, ',')::integer[]))
     order by r.code, r.link;
$$;

create or replace function dbo.base_dictionary_save(v_xdata text)
returns void
language plpgsql as $$
begin
    update dbo.base_dictionary_row r
       set code = x.code, name = x.name, date_begin = x.date_begin, date_end = x.date_end
      from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end') x
     where r.link = x.link
        or ((x.link is null or x.link <= 0) and r.entity_id = x.entity_id and r.code = x.code and r.date_begin is not distinct from x.date_begin);
    insert into dbo.base_dictionary_row (entity_id, code, name, date_begin, date_end)
    select x.entity_id, x.code, x.name, x.date_begin, x.date_end
      from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end') x
     where (x.link is null or x.link <= 0)
       and not exists (select 1 from dbo.base_dictionary_row r
                        where r.entity_id = x.entity_id and r.code = x.code and r.date_begin is not distinct from x.date_begin);
end;
$$;

create or replace function dbo.base_dictionary_delete(v_entity_id text, v_links text)
returns void
language plpgsql as $$
declare v_l integer[] := string_to_array(v_links, ',')::integer[];
begin
    delete from dbo.base_dictionary_row where entity_id = v_entity_id and link = any (v_l);
    -- the lists whose cards write tables of their own (their *_save procedures): the card's row goes with its record
    case v_entity_id
        when 'NEWS_LIST_MODEL' then delete from dbo.news where link = any (v_l);
        when 'EDS_SCHEMA_LIST_MODEL' then delete from dbo.eds_schema where link = any (v_l);
        when 'DICTIONARY_SVOD_TEMPLATES' then delete from dbo.svod_template where link_template = any (v_l);
        when 'ROUTE_AGREEMENT' then delete from dbo.route_agreement where link_route_agreement = any (v_l);
        when 'DICTIONARY_DATABASE' then delete from dbo.dictionary_database where link_database = any (v_l);
        when 'DICTIONARY_HEAT_PRIKAZ' then delete from dbo.heat_prikaz where link_prikaz = any (v_l);
        when 'SVOD_HEAT_PROTOCOL' then delete from dbo.heat_protocol where link_protocol = any (v_l);
        when 'ID_DICTIONARY_DB_SYNC_OPTIONS_LIST' then delete from dbo.db_sync_profile where link_sync_profile = any (v_l);
        else null;
    end case;
end;
$$;

-- The HTML templates the control-sum views load by their code (BaseDictionaryModel2.GetHtmlTemplateFileContent).
create table if not exists dbo.html_template (
    code    varchar(100) primary key,
    content text
);

create or replace function dbo.html_template_get(v_code text)
returns table (code varchar, content text)
language sql as $$
    select t.code, t.content from dbo.html_template t where t.code = v_code;
$$;
