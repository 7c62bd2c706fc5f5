-- The card of one universal dictionary (132's UniDictItemModel): its description and its rows;
-- no part names these objects, so they are named after the job (PostgreSQL, arguments v_<name>;
-- needs unidict.sql first):
--   dbo.unidict_row: the rows of the universal dictionaries (link, dictionary, code, name);
--   dbo.unidict_item_get: the description of the dictionary of the link v_link_diction;
--   dbo.unidict_row_get: the rows of the dictionary of the link v_link_diction.
create table if not exists dbo.unidict_row (
    link_diction_row serial primary key,
    link_diction     integer not null references dbo.unidict (link_diction) on delete cascade,
    code             varchar(100) not null,
    name             varchar(1000)
);

create or replace function dbo.unidict_item_get(v_link_diction text)
returns table (link_diction integer, code varchar, name_short varchar)
language sql as $$
    select d.link_diction, d.code, d.name from dbo.unidict d where d.link_diction = v_link_diction::integer;
$$;

create or replace function dbo.unidict_row_get(v_link_diction text)
returns table (link_diction_row integer, link_diction integer, code varchar, name varchar)
language sql as $$
    select r.link_diction_row, r.link_diction, r.code, r.name
      from dbo.unidict_row r
     where r.link_diction = v_link_diction::integer
     order by r.code;
$$;
