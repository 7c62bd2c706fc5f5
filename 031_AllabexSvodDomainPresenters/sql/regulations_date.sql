-- The details of the dates of the regulations of the forms (132's DictionaryRegulationsDateModel behind 031's
-- Presenters/Dictionary/SystemDictions/DictionaryRegulationsDatePresenter): for each record of the list (link_up) the
-- forms it applies to, the values of the attributes of those forms and the PPP codes of its organisations. No part names
-- these objects, so they are named after the job (PostgreSQL):
--   dbo.regulations_date_form, dbo.regulations_date_form_attribute, dbo.regulations_date_ppp: the three lists;
--   dbo.regulations_date_forms_get, dbo.regulations_date_form_attributes_get, dbo.regulations_date_ppp_get: read them;
--   dbo.regulations_date_details_save(v_xdata): writes the changed rows (the data set's XML: tables tabForms,
--     tabFormAttributes, tabPPP, tabBaseDictionary, column row_state Added/Modified/Deleted: a deleted row is removed, the others are written over). A form row keeps the link it was added under
--     (form_row_link), which ties its attributes to it.
--   dbo.regulations_date: the columns of a record of its own (the record is a row of dbo.base_dictionary_row,
--     base_dictionary.sql: run it first): the summary of its forms (form_list), the PPP codes (ppp), the types of
--     organisations (org_type) and the codes of budgets (budget_code) the screen puts on it;
--   dbo.regulations_date_get(v_entity_id, v_date, v_links): the records (dbo.base_dictionary_get) with those columns;
--     dbo.regulations_date_details_save writes them from the changed records (table tabBaseDictionary, by link).
create schema if not exists dbo;

create table if not exists dbo.regulations_date (
    link        integer primary key,
    form_list   varchar(4000),
    ppp         varchar(4000),
    org_type    varchar(4000),
    budget_code varchar(4000)
);

create or replace function dbo.regulations_date_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               form_list varchar, ppp varchar, org_type varchar, budget_code varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.form_list, d.ppp, d.org_type, d.budget_code
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.regulations_date d on d.link = b.link
     order by b.code, b.link;
$$;

create table if not exists dbo.regulations_date_form (
    form_row_link integer primary key,
    link_up       integer not null,
    link_form     integer not null,
    code          varchar(100),
    name          varchar(1000),
    attributes    varchar(4000)
);

create table if not exists dbo.regulations_date_form_attribute (
    form_row_link     integer not null references dbo.regulations_date_form (form_row_link) on delete cascade,
    link_attribute    integer not null,
    link_up           integer not null,
    form_code         varchar(100),
    name              varchar(1000),
    link_diction      integer,
    diction_col_order smallint,
    value             varchar(4000),
    primary key (form_row_link, link_attribute)
);

create table if not exists dbo.regulations_date_ppp (
    link_up           integer not null,
    link_organization integer not null,
    link_budget       integer not null,
    code              varchar(100),
    primary key (link_up, link_organization, link_budget)
);

create or replace function dbo.regulations_date_forms_get()
returns table (link_up integer, link_form integer, code varchar, name varchar, form_row_link integer, attributes varchar)
language sql as $$
    select f.link_up, f.link_form, f.code, f.name, f.form_row_link, f.attributes
      from dbo.regulations_date_form f order by f.link_up, f.code;
$$;

create or replace function dbo.regulations_date_form_attributes_get()
returns table (link_up integer, form_row_link integer, form_code varchar, link_attribute integer, name varchar,
               link_diction integer, diction_col_order smallint, value varchar)
language sql as $$
    select a.link_up, a.form_row_link, a.form_code, a.link_attribute, a.name, a.link_diction, a.diction_col_order, a.value
      from dbo.regulations_date_form_attribute a order by a.form_row_link, a.link_attribute;
$$;

create or replace function dbo.regulations_date_ppp_get()
returns table (link_up integer, code varchar, link_organization integer, link_budget integer)
language sql as $$
    select p.link_up, p.code, p.link_organization, p.link_budget from dbo.regulations_date_ppp p order by p.link_up, p.code;
$$;

create or replace function dbo.regulations_date_details_save(v_xdata text)
returns void
language plpgsql as $$
declare
    x xml := xmlparse(document v_xdata);
begin
    -- forms
    delete from dbo.regulations_date_form f
     using xmltable('//tabForms' passing x columns form_row_link integer path 'form_row_link', row_state text path 'row_state') t
     where f.form_row_link = t.form_row_link and t.row_state = 'Deleted';
    insert into dbo.regulations_date_form (form_row_link, link_up, link_form, code, name, attributes)
    select t.form_row_link, t.link_up, t.link_form, t.code, t.name, t.attributes
      from xmltable('//tabForms' passing x columns form_row_link integer path 'form_row_link', link_up integer path 'link_up',
                    link_form integer path 'link_form', code varchar path 'code', name varchar path 'name',
                    attributes varchar path 'attributes', row_state text path 'row_state') t
     where t.row_state in ('Added', 'Modified')
    on conflict (form_row_link) do update
       set link_up = excluded.link_up, link_form = excluded.link_form, code = excluded.code, name = excluded.name,
           attributes = excluded.attributes;
    -- attributes of the forms
    delete from dbo.regulations_date_form_attribute a
     using xmltable('//tabFormAttributes' passing x columns form_row_link integer path 'form_row_link',
                    link_attribute integer path 'link_attribute', row_state text path 'row_state') t
     where a.form_row_link = t.form_row_link and a.link_attribute = t.link_attribute and t.row_state = 'Deleted';
    insert into dbo.regulations_date_form_attribute (form_row_link, link_attribute, link_up, form_code, name, link_diction, diction_col_order, value)
    select t.form_row_link, t.link_attribute, t.link_up, t.form_code, t.name, t.link_diction, t.diction_col_order, t.value
      from xmltable('//tabFormAttributes' passing x columns form_row_link integer path 'form_row_link', link_attribute integer path 'link_attribute',
                    link_up integer path 'link_up', form_code varchar path 'form_code', name varchar path 'name',
                    link_diction integer path 'link_diction', diction_col_order smallint path 'diction_col_order',
                    value varchar path 'value', row_state text path 'row_state') t
     where t.row_state in ('Added', 'Modified')
    on conflict (form_row_link, link_attribute) do update
       set link_up = excluded.link_up, form_code = excluded.form_code, name = excluded.name, link_diction = excluded.link_diction,
           diction_col_order = excluded.diction_col_order, value = excluded.value;
    -- PPP codes
    delete from dbo.regulations_date_ppp p
     using xmltable('//tabPPP' passing x columns link_up integer path 'link_up', link_organization integer path 'link_organization',
                    link_budget integer path 'link_budget', row_state text path 'row_state') t
     where p.link_up = t.link_up and p.link_organization = t.link_organization and p.link_budget = t.link_budget
       and t.row_state = 'Deleted';
    insert into dbo.regulations_date_ppp (link_up, link_organization, link_budget, code)
    select t.link_up, t.link_organization, t.link_budget, t.code
      from xmltable('//tabPPP' passing x columns link_up integer path 'link_up', link_organization integer path 'link_organization',
                    link_budget integer path 'link_budget', code varchar path 'code', row_state text path 'row_state') t
     where t.row_state in ('Added', 'Modified')
    on conflict (link_up, link_organization, link_budget) do update set code = excluded.code;
    -- the records' own columns
    delete from dbo.regulations_date d
     using xmltable('//tabBaseDictionary' passing x columns link integer path 'link', row_state text path 'row_state') t
     where d.link = t.link and t.row_state = 'Deleted';
    insert into dbo.regulations_date (link, form_list, ppp, org_type, budget_code)
    select t.link, t.form_list, t.ppp, t.org_type, t.budget_code
      from xmltable('//tabBaseDictionary' passing x columns link integer path 'link', form_list varchar path 'form_list',
                    ppp varchar path 'ppp', org_type varchar path 'org_type', budget_code varchar path 'budget_code',
                    row_state text path 'row_state') t
     where t.row_state in ('Added', 'Modified') and t.link is not null
    on conflict (link) do update
       set form_list = excluded.form_list, ppp = excluded.ppp, org_type = excluded.org_type, budget_code = excluded.budget_code;
end;
$$;
