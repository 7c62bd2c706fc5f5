-- The organisations of the regulatory acts of the registers of expenditure obligations, as 132's
-- DictionaryRRONpaModel.SaveNpaItem writes them (each pick of an organisation is saved at once). No part
-- names it, so it is named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.rro_npa_organization: the organisation of each act (link of the act's version row);
--   dbo.rro_npa_item_save(v_link_diction_row_history, v_link_organization): sets (null: clears) it.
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
