-- The columns of their own of the system dictionaries 031's screens read through the generic list (132's
-- BaseDictionaryModel; base_dictionary.sql: run it first): each record is a row of dbo.base_dictionary_row, its own
-- columns are kept beside it by its link. Only the columns the screens' code reads and writes; no part names these
-- objects, so they are named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.base_dictionary_record_save(v_link, ...): writes one record and gives its link (no link, or one not saved yet,
--     <= 0: the record is added);
--   for each dictionary a table (link of the record, its columns), dbo.<table>_get(v_entity_id, v_date, v_links): the
--   records (dbo.base_dictionary_get) with those columns, and dbo.<table>_save(v_xdata): writes the changed records with
--   their columns (the data set's XML, table tabBaseDictionary):
--   dbo.budgets_dictionary: the budgets (DICTIONARY_BUDG, BudgetsDictionaryPresenter): link_budget_type;
--   dbo.org_access_exclusion: the organisations excluded from the access rules (ORG_ACCESS_EXCLUSION_DICT): link_organization;
--   dbo.exclusion_dictionary: the exclusions (EXCLUSION_DICT_*, ExclusionDictionaryPresenter): form_code, link_organization,
--     organization, link_budget, budget, mdks;
--   dbo.csr_filter: the filters of the expenditure codes (DICT_CSR_FILTER, DictionaryCSRFilterPresenter): form_code,
--     organization, budget (the texts the screen shows; the links are csr_filter.sql's);
--   dbo.eod_sources: the sources of the document exchange (EOD_SOURCES_SETTINGS): form_code;
--   dbo.ogs_organization: the organisations of the OGS (OGSDictionaryEditPresenter): the organisation picked and the row of
--     the OGS dictionary picked for it;
--   dbo.selection_list: the selections (SVOD_LIST_SELECTION, SelectionListPresenter): the user who owns each (link_user); the
--     list (dbo.selection_list_get only: the screen writes no column of its own) gives the record's link as LINK_SELECT, the
--     link of the selection the screen runs and the pickers take.
create schema if not exists dbo;

create or replace function dbo.base_dictionary_record_save(v_link integer, v_entity_id text, v_code text, v_name text,
                                                           v_date_begin timestamp, v_date_end timestamp)
returns integer
language plpgsql as $$
declare
    v_saved integer;
begin
    if v_link > 0 then
        update dbo.base_dictionary_row
           set code = v_code, name = v_name, date_begin = v_date_begin, date_end = v_date_end
         where link = v_link;
        return v_link;
    end if;
    insert into dbo.base_dictionary_row (entity_id, code, name, date_begin, date_end)
    values (v_entity_id, v_code, v_name, v_date_begin, v_date_end)
    returning link into v_saved;
    return v_saved;
end;
$$;

-- the budgets
create table if not exists dbo.budgets_dictionary (
    link             integer primary key,
    link_budget_type integer
);

create or replace function dbo.budgets_dictionary_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_budget_type integer)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.link_budget_type
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.budgets_dictionary d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.budgets_dictionary_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            link_budget_type integer path 'link_budget_type') loop
        insert into dbo.budgets_dictionary (link, link_budget_type)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.link_budget_type)
        on conflict (link) do update set link_budget_type = excluded.link_budget_type;
    end loop;
end;
$$;

-- the organisations excluded from the access rules
create table if not exists dbo.org_access_exclusion (
    link              integer primary key,
    link_organization integer
);

create or replace function dbo.org_access_exclusion_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_organization integer)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.link_organization
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.org_access_exclusion d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.org_access_exclusion_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            link_organization integer path 'link_organization') loop
        insert into dbo.org_access_exclusion (link, link_organization)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.link_organization)
        on conflict (link) do update set link_organization = excluded.link_organization;
    end loop;
end;
$$;

-- the exclusions
create table if not exists dbo.exclusion_dictionary (
    link              integer primary key,
    form_code         varchar(100),
    link_organization integer,
    organization      varchar(1000),
    link_budget       integer,
    budget            varchar(1000),
    mdks              varchar(4000)
);

create or replace function dbo.exclusion_dictionary_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               form_code varchar, link_organization integer, organization varchar, link_budget integer, budget varchar, mdks varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end,
           d.form_code, d.link_organization, d.organization, d.link_budget, d.budget, d.mdks
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.exclusion_dictionary d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.exclusion_dictionary_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            form_code varchar path 'form_code', link_organization integer path 'link_organization',
                            organization varchar path 'organization', link_budget integer path 'link_budget',
                            budget varchar path 'budget', mdks varchar path 'mdks') loop
        insert into dbo.exclusion_dictionary (link, form_code, link_organization, organization, link_budget, budget, mdks)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end),
                r.form_code, r.link_organization, r.organization, r.link_budget, r.budget, r.mdks)
        on conflict (link) do update
           set form_code = excluded.form_code, link_organization = excluded.link_organization, organization = excluded.organization,
               link_budget = excluded.link_budget, budget = excluded.budget, mdks = excluded.mdks;
    end loop;
end;
$$;

-- the filters of the expenditure codes
create table if not exists dbo.csr_filter (
    link         integer primary key,
    form_code    varchar(4000),
    organization varchar(4000),
    budget       varchar(4000)
);

create or replace function dbo.csr_filter_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               form_code varchar, organization varchar, budget varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.form_code, d.organization, d.budget
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.csr_filter d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.csr_filter_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            form_code varchar path 'form_code', organization varchar path 'organization', budget varchar path 'budget') loop
        insert into dbo.csr_filter (link, form_code, organization, budget)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end),
                r.form_code, r.organization, r.budget)
        on conflict (link) do update set form_code = excluded.form_code, organization = excluded.organization, budget = excluded.budget;
    end loop;
end;
$$;

-- the sources of the document exchange
create table if not exists dbo.eod_sources (
    link      integer primary key,
    form_code varchar(100)
);

create or replace function dbo.eod_sources_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               form_code varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.form_code
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.eod_sources d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.eod_sources_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            form_code varchar path 'form_code') loop
        insert into dbo.eod_sources (link, form_code)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.form_code)
        on conflict (link) do update set form_code = excluded.form_code;
    end loop;
end;
$$;

-- the organisations of the OGS
create table if not exists dbo.ogs_organization (
    link                     integer primary key,
    link_organization        integer,
    organization_code        varchar(100),
    organization_name        varchar(1000),
    name_short               varchar(1000),
    ogs_regnum               varchar(100),
    ogs_businessstatus       varchar(100),
    ogs_name                 varchar(1000),
    ogs_innkpp               varchar(100),
    ogs_okato                varchar(100),
    ogs_budget               varchar(1000),
    ogs_grbs                 varchar(1000),
    ogs_okpo                 varchar(100),
    link_diction_row         integer,
    link_diction_row_history integer
);

create or replace function dbo.ogs_organization_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_organization integer, organization_code varchar, organization_name varchar, name_short varchar,
               ogs_regnum varchar, ogs_businessstatus varchar, ogs_name varchar, ogs_innkpp varchar, ogs_okato varchar,
               ogs_budget varchar, ogs_grbs varchar, ogs_okpo varchar, link_diction_row integer, link_diction_row_history integer)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end,
           d.link_organization, d.organization_code, d.organization_name, d.name_short,
           d.ogs_regnum, d.ogs_businessstatus, d.ogs_name, d.ogs_innkpp, d.ogs_okato,
           d.ogs_budget, d.ogs_grbs, d.ogs_okpo, d.link_diction_row, d.link_diction_row_history
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.ogs_organization d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.ogs_organization_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            link_organization integer path 'link_organization', organization_code varchar path 'organization_code',
                            organization_name varchar path 'organization_name', name_short varchar path 'name_short',
                            ogs_regnum varchar path 'ogs_regnum', ogs_businessstatus varchar path 'ogs_businessstatus',
                            ogs_name varchar path 'ogs_name', ogs_innkpp varchar path 'ogs_innkpp', ogs_okato varchar path 'ogs_okato',
                            ogs_budget varchar path 'ogs_budget', ogs_grbs varchar path 'ogs_grbs', ogs_okpo varchar path 'ogs_okpo',
                            link_diction_row integer path 'link_diction_row',
                            link_diction_row_history integer path 'link_diction_row_history') loop
        insert into dbo.ogs_organization (link, link_organization, organization_code, organization_name, name_short,
                                          ogs_regnum, ogs_businessstatus, ogs_name, ogs_innkpp, ogs_okato, ogs_budget, ogs_grbs, ogs_okpo,
                                          link_diction_row, link_diction_row_history)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end),
                r.link_organization, r.organization_code, r.organization_name, r.name_short,
                r.ogs_regnum, r.ogs_businessstatus, r.ogs_name, r.ogs_innkpp, r.ogs_okato, r.ogs_budget, r.ogs_grbs, r.ogs_okpo,
                r.link_diction_row, r.link_diction_row_history)
        on conflict (link) do update
           set link_organization = excluded.link_organization, organization_code = excluded.organization_code,
               organization_name = excluded.organization_name, name_short = excluded.name_short,
               ogs_regnum = excluded.ogs_regnum, ogs_businessstatus = excluded.ogs_businessstatus, ogs_name = excluded.ogs_name,
               ogs_innkpp = excluded.ogs_innkpp, ogs_okato = excluded.ogs_okato, ogs_budget = excluded.ogs_budget,
               ogs_grbs = excluded.ogs_grbs, ogs_okpo = excluded.ogs_okpo, link_diction_row = excluded.link_diction_row,
               link_diction_row_history = excluded.link_diction_row_history;
    end loop;
end;
$$;

-- the selections
create table if not exists dbo.selection_list (
    link      integer primary key,
    link_user integer
);

create or replace function dbo.selection_list_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_select integer, link_user integer)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, b.link, d.link_user
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.selection_list d on d.link = b.link
     order by b.code, b.link;
$$;
