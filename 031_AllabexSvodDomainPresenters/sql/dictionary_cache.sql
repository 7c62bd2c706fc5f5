-- The cache of the dictionaries (132's DictionaryCacheModel, the dictionary cache screen); no part
-- names these objects, so they are named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.dictionary_cache_row: the rows of each cache (link of the cache, code, name, validity);
--   dbo.dictionary_cache_get: the rows of the cache v_link_cache valid on v_date;
--   dbo.dictionary_cache_save: writes the changed rows back (v_xdata: the XML of the data set, table
--     tabDictionaryCache); a row with no link is added, a row of tabDictionaryCache_DELETED deleted.
create schema if not exists dbo;

create table if not exists dbo.dictionary_cache_row (
    link       serial primary key,
    link_cache integer not null,
    code       varchar(100),
    name       varchar(1000),
    date_begin timestamp,
    date_end   timestamp
);

create or replace function dbo.dictionary_cache_get(v_link_cache integer, v_date text default null)
returns table (link integer, link_cache integer, code varchar, name varchar, date_begin timestamp, date_end timestamp)
language sql as $$
    select r.link, r.link_cache, r.code, r.name, r.date_begin, r.date_end
      from dbo.dictionary_cache_row r
     where r.link_cache = v_link_cache
       and (v_date is null or ((r.date_begin is null or r.date_begin <= v_date::timestamp)
                               and (r.date_end is null or r.date_end > v_date::timestamp)))
     order by r.code, r.link;
$$;

create or replace function dbo.dictionary_cache_save(v_xdata text)
returns void
language plpgsql as $$
begin
    update dbo.dictionary_cache_row r
       set code = x.code, name = x.name, date_begin = x.date_begin, date_end = x.date_end
      from xmltable('//tabDictionaryCache' passing xmlparse(document v_xdata)
                    columns link integer path 'link', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end') x
     where r.link = x.link;
    insert into dbo.dictionary_cache_row (link_cache, code, name, date_begin, date_end)
    select x.link_cache, x.code, x.name, x.date_begin, x.date_end
      from xmltable('//tabDictionaryCache' passing xmlparse(document v_xdata)
                    columns link integer path 'link', link_cache integer path 'link_cache', code varchar path 'code',
                            name varchar path 'name', date_begin timestamp path 'date_begin', date_end timestamp path 'date_end') x
     where x.link is null;
    delete from dbo.dictionary_cache_row r
     using xmltable('//tabDictionaryCache_DELETED' passing xmlparse(document v_xdata) columns link integer path 'link') x
     where r.link = x.link;
end;
$$;
