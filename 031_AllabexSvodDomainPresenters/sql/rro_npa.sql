-- The organisations of the regulatory acts of the registers of expenditure obligations, as 132's
-- DictionaryRRONpaModel.SaveNpaItem writes them (each pick of an organisation is saved at once). No part
-- names it, so it is named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.rro_npa_organization: the organisation of each act (link of the act's version row);
--   dbo.rro_npa_item_save(v_link_diction_row_history, v_link_organization): sets (null: clears) it.
--   dbo.rro_npa_get(v_entity_id, v_date, v_links): the acts (dbo.base_dictionary_get, base_dictionary.sql) with the columns the
--     screen reads: LINK_DICTION_ROW_HISTORY (the act's version row: its record, which holds its validity dates), its
--     organisation LINK_ORGANIZATION and the organisation's name ORG_NAME (dbo.organization, org_rubp.sql: run both first).
create schema if not exists dbo;

create table if not exists dbo.rro_npa_organization (
    link_diction_row_history integer primary key,
    link_organization        integer
);

create or replace function dbo.rro_npa_item_save(v_link_diction_row_history integer, v_link_organization integer)
returns void
language sql as $$
    insert into dbo.rro_npa_organization (link_diction_row_history, link_organization)
    values (v_link_diction_row_history, v_link_organization)
    on conflict (link_diction_row_history) do update set link_organization = excluded.link_organization;
$$;

create or replace function dbo.rro_npa_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_diction_row_history integer, link_organization integer, org_name varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, b.link, n.link_organization, o.name
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.rro_npa_organization n on n.link_diction_row_history = b.link
      left join dbo.organization o on o.link_organization = n.link_organization
     order by b.code, b.link;
$$;
