-- The schemes of the electronic signature (EdsSchemaModel behind 031's Presenters/EDS/EdsSchemaPresenter);
-- no part names these objects, so they are named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.eds_schema: the schemes (link, name); dbo.eds_schema_form: the forms of a scheme;
--   dbo.eds_schema_budget: the budgets and organisations of a scheme;
--   dbo.eds_schema_get, dbo.eds_schema_form_get, dbo.eds_schema_budget_get: those of the scheme v_schema_link;
--   dbo.eds_schema_save: writes the scheme back (v_xdata: the XML of the data set, tables tabEdsSchema,
--     tabEdsSchemaForm, tabEdsSchemaBudget; v_copy 1: saved as a new scheme; a link not stored yet (a
--     placeholder) adds one), its forms and budgets replaced by those of the data set; returns its link; the
--     scheme is the record of the schemes' list (the generic list EDS_SCHEMA_LIST_MODEL) of its link.
--   dbo.rv_documents_for_sign_select: v_tmode 1, the number of the reports waiting to be signed (the active saved
--     forms, report_task_list.sql, of the forms of a scheme not signed yet), as the scheduled job CheckDocumentsForSign reads it;
--   dbo.documents_for_sign_get: those reports, as dbo.report_task_list_get reads them (its arguments), for their list
--     (132's DocumentsForSignModel, the job's answer Yes).
create schema if not exists dbo;

create table if not exists dbo.eds_schema (
    link serial primary key,
    name varchar(1000)
);

create table if not exists dbo.eds_schema_form (
    link_eds_schema integer not null references dbo.eds_schema (link) on delete cascade,
    link_form       integer not null,
    primary key (link_eds_schema, link_form)
);

create table if not exists dbo.eds_schema_budget (
    link_eds_schema   integer not null references dbo.eds_schema (link) on delete cascade,
    link_budget       integer not null,
    link_organization integer not null default 0,
    primary key (link_eds_schema, link_budget, link_organization)
);

create or replace function dbo.eds_schema_get(v_schema_link text)
returns table (link integer, name varchar)
language sql as $$
    select s.link, s.name from dbo.eds_schema s where s.link = v_schema_link::integer;
$$;

create or replace function dbo.eds_schema_form_get(v_schema_link text)
returns table (link_eds_schema integer, link_form integer)
language sql as $$
    select f.link_eds_schema, f.link_form from dbo.eds_schema_form f where f.link_eds_schema = v_schema_link::integer;
$$;

create or replace function dbo.eds_schema_budget_get(v_schema_link text)
returns table (link_eds_schema integer, link_budget integer, link_organization integer)
language sql as $$
    select b.link_eds_schema, b.link_budget, b.link_organization from dbo.eds_schema_budget b where b.link_eds_schema = v_schema_link::integer;
$$;

create or replace function dbo.eds_schema_save(v_schema_link text, v_copy text, v_xdata text)
returns integer
language plpgsql as $$
declare
    v_doc  xml := xmlparse(document v_xdata);
    v_link integer := v_schema_link::integer;
begin
    -- the scheme is also a record of the schemes' list (EDS_SCHEMA_LIST_MODEL: base_dictionary.sql), under the same link
    if v_copy = '1' or not exists (select 1 from dbo.eds_schema s where s.link = v_link) then
        insert into dbo.base_dictionary_row (entity_id, name)
        select 'EDS_SCHEMA_LIST_MODEL', x.name from xmltable('//tabEdsSchema' passing v_doc columns name varchar path 'NAME') x
         limit 1
        returning link into v_link;
        insert into dbo.eds_schema (link, name) select v_link, r.name from dbo.base_dictionary_row r where r.link = v_link;
    else
        update dbo.eds_schema s set name = x.name
          from xmltable('//tabEdsSchema' passing v_doc columns name varchar path 'NAME') x
         where s.link = v_link;
        update dbo.base_dictionary_row r set name = s.name from dbo.eds_schema s
         where s.link = v_link and r.link = v_link and r.entity_id = 'EDS_SCHEMA_LIST_MODEL';
    end if;
    delete from dbo.eds_schema_form f where f.link_eds_schema = v_link;
    insert into dbo.eds_schema_form (link_eds_schema, link_form)
    select distinct v_link, x.link_form
      from xmltable('//tabEdsSchemaForm' passing v_doc columns link_form integer path 'LINK_FORM') x;
    delete from dbo.eds_schema_budget b where b.link_eds_schema = v_link;
    insert into dbo.eds_schema_budget (link_eds_schema, link_budget, link_organization)
    select distinct v_link, x.link_budget, coalesce(x.link_organization, 0)
      from xmltable('//tabEdsSchemaBudget' passing v_doc columns link_budget integer path 'LINK_BUDGET',
                    link_organization integer path 'LINK_ORGANIZATION') x;
    return v_link;
end;
$$;

create or replace function dbo.rv_documents_for_sign_select(v_tmode integer)
returns table (cnt integer)
language plpgsql as $$
begin
    return query
        select count(*)::integer
          from dbo.saved_form sf
         where v_tmode = 1 and sf.is_active and not sf.is_signed
           and exists (select 1 from dbo.eds_schema_form f where f.link_form = sf.link_form);
end;
$$;

create or replace function dbo.documents_for_sign_get(v_periods text default null, v_links text default null, v_forms text default null,
                                                      v_tree text default null)
returns table (link_saved_form integer, link_task integer, link_form integer, form_code varchar, link_organization integer,
               link_budget integer, "year" integer, period_type integer, period_number integer, link_saved_form_status integer,
               is_active boolean, is_read boolean, is_write boolean, is_print boolean, is_check boolean, is_signed boolean)
language plpgsql as $$
begin
    return query
        select s.*
          from dbo.report_task_list_get(v_periods, v_links, v_forms, v_tree) s
         where s.is_active and not s.is_signed
           and exists (select 1 from dbo.eds_schema_form f where f.link_form = s.link_form);
end;
$$;
