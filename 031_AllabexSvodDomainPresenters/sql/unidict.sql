-- The register of the universal dictionaries, as far as the organisation card and the OGS screens
-- look a dictionary up by its code (132's OrganizationModel.GetDictionaryUnidictLink) and the tree of the
-- dictionaries lists and deletes them; no part names
-- these objects, so they are named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.unidict: the universal dictionaries (link, code, name);
--   dbo.unidict_link_get: the link of the dictionary of the code v_code;
--   dbo.unidict_tree_get: the dictionaries of the tree of the universal dictionaries (UniDictTreeModel);
--   dbo.unidict_delete: deletes the dictionaries of the links v_links (comma separated);
--   dbo.unidict_list_get: the dictionaries as the records of a generic list (the pick of a dictionary, UniDictTreeModel2;
--     the link is the dictionary's).
create schema if not exists dbo;

create table if not exists dbo.unidict (
    link_diction serial primary key,
    code         varchar(100) not null unique,
    name         varchar(1000)
);

create or replace function dbo.unidict_link_get(v_code text)
returns table (link_diction integer)
language sql as $$
    select d.link_diction from dbo.unidict d where d.code = v_code;
$$;

create or replace function dbo.unidict_tree_get()
returns table (link_diction integer, code varchar, name varchar)
language sql as $$
    select d.link_diction, d.code, d.name from dbo.unidict d order by d.code;
$$;

create or replace function dbo.unidict_list_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp, link_diction integer)
language sql as $$
    select d.link_diction, v_entity_id::varchar, d.code, d.name, null::timestamp, null::timestamp, d.link_diction
      from dbo.unidict d
     where v_links is null or d.link_diction = any (string_to_array(v_links, ',')::integer[])
     order by d.code;
$$;

create or replace function dbo.unidict_delete(v_links text)
returns void
language sql as $$
    delete from dbo.unidict where link_diction = any (string_to_array(v_links, ',')::integer[]);
$$;

-- The columns of the universal dictionaries (the choice of a dictionary's columns, UniDictColumnSelectModel);
-- no part names them, so they are named after the job:
--   dbo.unidict_col: the columns of a dictionary (link, dictionary, code, name, order);
--   dbo.unidict_col_get: the columns of the dictionary of the link v_link_diction, in their order.
create table if not exists dbo.unidict_col (
    link_col     serial primary key,
    link_diction integer not null references dbo.unidict (link_diction) on delete cascade,
    code         varchar(100) not null,
    name         varchar(1000),
    ord          integer not null default 0
);

create or replace function dbo.unidict_col_get(v_link_diction text)
returns table (link_col integer, link_diction integer, code varchar, name varchar, ord integer)
language sql as $$
    select c.link_col, c.link_diction, c.code, c.name, c.ord
      from dbo.unidict_col c
     where c.link_diction = v_link_diction::integer
     order by c.ord, c.link_col;
$$;
