-- The result of a saved selection, as the selection result screen (132's SelectionResultModel) reads
-- it. No part names how a selection is run, so the objects are named after the job (PostgreSQL,
-- the arguments are named v_<name>):
--   dbo.selection_result: the rows a selection gave (link of the selection, order, code, name, value);
--   dbo.get_selection_result(v_link_select): the rows of the selection v_link_select, in their order.
create schema if not exists dbo;

create table if not exists dbo.selection_result (
    link        serial primary key,
    link_select integer not null,
    row_order   integer not null default 0,
    code        varchar(100),
    name        varchar(1000),
    value       text
);

create or replace function dbo.get_selection_result(v_link_select integer)
returns table (link integer, link_select integer, row_order integer, code varchar, name varchar, value text)
language sql as $$
    select r.link, r.link_select, r.row_order, r.code, r.name, r.value
      from dbo.selection_result r
     where r.link_select = v_link_select
     order by r.row_order, r.link;
$$;
