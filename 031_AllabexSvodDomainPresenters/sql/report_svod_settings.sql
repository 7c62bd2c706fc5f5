-- The consolidation settings of report forms (132's ReportSvodSettingsModel), as its model calls them; no
-- part names these objects, so they are named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.svod_attribute: the attributes the consolidation is set by (the dictionary an attribute takes its
--     values from, its type, the dictionary column its value is taken from: 0 the code column);
--   dbo.report_form_attribute: the attributes of each form;
--   dbo.report_form_table: the tables of each form;
--   dbo.report_svod_attributes_get, dbo.report_form_attributes_get(v_link_form),
--   dbo.report_form_tables_get(v_link_form): read them.
create schema if not exists dbo;

create table if not exists dbo.svod_attribute (
    link_attribute    serial primary key,
    code              varchar(100),
    name              varchar(1000),
    link_diction      integer,
    type_attribute    integer not null default 0,
    diction_col_order smallint not null default 0
);

create table if not exists dbo.report_form_attribute (
    link_form      integer not null,
    link_attribute integer not null,
    primary key (link_form, link_attribute)
);

create table if not exists dbo.report_form_table (
    link_table serial primary key,
    link_form  integer not null,
    code       varchar(100),
    name       varchar(1000)
);

create or replace function dbo.report_svod_attributes_get()
returns table (link_attribute integer, code varchar, name varchar, link_diction integer, type_attribute integer, diction_col_order smallint)
language sql as $$
    select a.link_attribute, a.code, a.name, a.link_diction, a.type_attribute, a.diction_col_order
      from dbo.svod_attribute a
     order by a.code, a.link_attribute;
$$;

create or replace function dbo.report_form_attributes_get(v_link_form integer)
returns table (link_form integer, link_attribute integer)
language sql as $$
    select f.link_form, f.link_attribute
      from dbo.report_form_attribute f
     where f.link_form = v_link_form
     order by f.link_attribute;
$$;

create or replace function dbo.report_form_tables_get(v_link_form integer)
returns table (link_table integer, link_form integer, code varchar, name varchar)
language sql as $$
    select t.link_table, t.link_form, t.code, t.name
      from dbo.report_form_table t
     where t.link_form = v_link_form
     order by t.code, t.link_table;
$$;

comment on column dbo.svod_attribute.type_attribute is
    'the kind of the attribute (132 Allabex.Svod.DomainModels.Report.AttributeTypes): 0 none of the two, 1 a list of values (the value is the dictionary column), 2 a reference list (the dictionary code with the picked row''s link)';
