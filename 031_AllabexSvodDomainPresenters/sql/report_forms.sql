-- The dictionary of report forms, as 132's LoadDataModel2.GetDictForms reads it; no part names these objects,
-- so they are named after the job (PostgreSQL):
--   dbo.report_form: the report forms (code, name, the type of their period, the date they begin, the mark of
--     the forms of liquidated organizations);
--   dbo.get_dict_forms: the form v_link_form, or all of them (null).
--   dbo.report_generator_get: the forms as the list of the forms (REPORT_GENERATOR, 132's ReportStructDictionaryModel) and the
--     screens picking a form read them (LINK = LINK_FORM, CODE, NAME, BEGIN_DATE, END_DATE), only the links of v_links when given.
create schema if not exists dbo;

create table if not exists dbo.report_form (
    link_form   serial primary key,
    form_code   varchar(100) not null,
    name        varchar(500),
    period_type integer not null default 0,
    begin_date  date,
    liquidation integer not null default 0
);

create or replace function dbo.get_dict_forms(v_link_form integer default null)
returns table (link_form integer, form_code varchar, name varchar, period_type integer, begin_date date, liquidation integer)
language sql as $$
    select f.link_form, f.form_code, f.name, f.period_type, f.begin_date, f.liquidation
      from dbo.report_form f
     where v_link_form is null or f.link_form = v_link_form
     order by f.form_code, f.link_form;
$$;

create or replace function dbo.report_generator_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id text, link_form integer, code varchar, name varchar, period_type integer,
               begin_date timestamp, end_date timestamp)
language sql as $$
    select f.link_form, v_entity_id, f.link_form, f.form_code, f.name, f.period_type, f.begin_date::timestamp, null::timestamp
      from dbo.report_form f
     where v_links is null or f.link_form = any (string_to_array(v_links, ',')::integer[])
     order by f.form_code, f.link_form;
$$;
