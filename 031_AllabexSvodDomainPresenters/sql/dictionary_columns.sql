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
--   dbo.heat_rel_calc_org: the links of the heat calculations to the organisations (HEAT_REL_CALC_ORG): the calculation and the
--     organisation picked (link, code, name; the tariff of the calculation) and the dates the link is in force (begin_date, end_date).
--   dbo.form_reglament: the regulations of the forms (SVOD_DICT_FORM_REGLAMENT): form_code, link_organization, organization,
--     link_budget, budget.
--   dbo.heat_calc: the calculations of the heat tariffs (DICTIONARY_HEAT_CALC): the tariff, the organisation, the municipality picked.
--   dbo.heat_rel_calc_mo: the links of the heat calculations to the municipalities (HEAT_REL_CALC_MO): the calculation, the municipality.
--   dbo.heat_prikaz_chain: the chains of the heat orders (DICTIONARY_HEAT_PRIKAZ_CHAIN): the new and the old order picked.
--   dbo.heat_prikaz_list_get only (DICTIONARY_HEAT_PRIKAZ): the number of the order (heat.sql's dbo.heat_prikaz).
--   dbo.heat_protocol_list_get only (SVOD_HEAT_PROTOCOL): the number of the protocol (heat.sql's dbo.heat_protocol).
--   dbo.npa_form_6_7: the acts of the forms 6 and 7 (DICTIONARY_NPA_FORM_6_7): npa_type, npa_type_string.
--   dbo.dict_org_req: the requisites of the organisations (DICTIONARY_ORG_REQ): type_data, link_diction, diction_col_order.
--   dbo.sync_form_settings: the settings of the synchronisation of the forms (SYNC_FORM_SETTINGS): is_new (1: a form the
--     synchronisation found that is not set up yet; dbo.sync_form_settings_get only: the screen writes no column of its own).
--   dbo.users_for_unlock_cells: the users who may unlock the cells of forms (USERS_FOR_UNLOCK_CELLS): link_user, loginame, fio.
--   dbo.excel_import_settings: the settings of the imports from Excel (EXCEL_IMPORT_SETTINGS): the folder read (path), the form
--     (link_form, form_code, begin_date, end_date), the organisation and the budget picked (links and the texts shown).
--   dbo.dictionary_reorganization: the reorganisations (DICTIONARY_REORGANIZATION): the organisation picked (link_organization,
--     name_short, inn; its code and name are the record's).
--   dbo.dictionary_243n_eod: the exchange of the forms of order 243n (SVOD_243N_EOD): form_code, link_organization, organization,
--     link_budget, budget.
--   dbo.eod_mskearc_form: the forms sent to the electronic archive (SVOD_EOD_MSKEARC_FORM): form_code, the nomenclature item
--     picked (num_code, pid).
--   dbo.heat_version: the versions of the heat tariffs (HEAT_VERSION): the tariff and the variant picked (link_tarif, code_tarif,
--     link_variant, code_variant).
--   dbo.heat_task_prikaz: the tasks of the heat orders (DICTIONARY_HEAT_TASK_PRIKAZ): the report's task (link_task) and the order
--     picked (link_prikaz, number, "date") with the dates the task is in force (begin_date, end_date).
--   dbo.eb_dict_reports: the organisations and budgets whose reports are loaded from the Electronic Budget (EB_DICT_REPORTS):
--     link_organization, organization, link_budget, budget, budget_code, kbp, vb.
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

-- the links of the heat calculations to the organisations (HEAT_REL_CALC_ORG, DictionaryHeatRelCalcOrgPresenter; the search of
-- the organisation of a calculation in DictionaryHeatCalcPresenter reads the links in force: begin_date <= now <= end_date)
create table if not exists dbo.heat_rel_calc_org (
    link              integer primary key,
    link_calc         integer,
    code_calc         varchar(100),
    code_tarif        varchar(100),
    name_calc         varchar(1000),
    link_organization integer,
    code_organization varchar(100),
    name_organization varchar(1000),
    begin_date        timestamp,
    end_date          timestamp
);

create or replace function dbo.heat_rel_calc_org_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_calc integer, code_calc varchar, code_tarif varchar, name_calc varchar, link_organization integer,
               code_organization varchar, name_organization varchar, begin_date timestamp, end_date timestamp)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.link_calc, d.code_calc, d.code_tarif, d.name_calc,
           d.link_organization, d.code_organization, d.name_organization, d.begin_date, d.end_date
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.heat_rel_calc_org d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.heat_rel_calc_org_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            link_calc integer path 'link_calc', code_calc varchar path 'code_calc', code_tarif varchar path 'code_tarif',
                            name_calc varchar path 'name_calc', link_organization integer path 'link_organization',
                            code_organization varchar path 'code_organization', name_organization varchar path 'name_organization',
                            begin_date timestamp path 'begin_date', end_date timestamp path 'end_date') loop
        insert into dbo.heat_rel_calc_org (link, link_calc, code_calc, code_tarif, name_calc, link_organization, code_organization,
                                           name_organization, begin_date, end_date)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.link_calc, r.code_calc,
                r.code_tarif, r.name_calc, r.link_organization, r.code_organization, r.name_organization, r.begin_date, r.end_date)
        on conflict (link) do update set link_calc = excluded.link_calc, code_calc = excluded.code_calc, code_tarif = excluded.code_tarif,
            name_calc = excluded.name_calc, link_organization = excluded.link_organization, code_organization = excluded.code_organization,
            name_organization = excluded.name_organization, begin_date = excluded.begin_date, end_date = excluded.end_date;
    end loop;
end;
$$;

-- the regulations of the forms (SVOD_DICT_FORM_REGLAMENT, DictionaryFormReglamentPresenter): the form picked (its code) and the
-- organisation and budget picked from the budget tree (their links and the texts "code - name" the screen shows)
create table if not exists dbo.form_reglament (
    link              integer primary key,
    form_code         varchar(100),
    link_organization integer,
    organization      varchar(1000),
    link_budget       integer,
    budget            varchar(1000)
);

create or replace function dbo.form_reglament_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               form_code varchar, link_organization integer, organization varchar, link_budget integer, budget varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.form_code, d.link_organization, d.organization,
           d.link_budget, d.budget
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.form_reglament d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.form_reglament_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            form_code varchar path 'form_code', link_organization integer path 'link_organization',
                            organization varchar path 'organization', link_budget integer path 'link_budget', budget varchar path 'budget') loop
        insert into dbo.form_reglament (link, form_code, link_organization, organization, link_budget, budget)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.form_code,
                r.link_organization, r.organization, r.link_budget, r.budget)
        on conflict (link) do update set form_code = excluded.form_code, link_organization = excluded.link_organization,
            organization = excluded.organization, link_budget = excluded.link_budget, budget = excluded.budget;
    end loop;
end;
$$;

-- the calculations of the heat tariffs (DICTIONARY_HEAT_CALC, DictionaryHeatCalcPresenter): the tariff, the organisation and the
-- municipality picked for each (link, code; the organisation's INN and name, the municipality's name)
create table if not exists dbo.heat_calc (
    link              integer primary key,
    link_tarif        integer,
    code_tarif        varchar(100),
    link_organization integer,
    code_org          varchar(100),
    inn               varchar(12),
    name_org          varchar(1000),
    link_mo           integer,
    code_mo           varchar(100),
    name_mo           varchar(1000)
);

create or replace function dbo.heat_calc_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_tarif integer, code_tarif varchar, link_organization integer, code_org varchar, inn varchar, name_org varchar,
               link_mo integer, code_mo varchar, name_mo varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.link_tarif, d.code_tarif, d.link_organization, d.code_org,
           d.inn, d.name_org, d.link_mo, d.code_mo, d.name_mo
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.heat_calc d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.heat_calc_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            link_tarif integer path 'link_tarif', code_tarif varchar path 'code_tarif', link_organization integer path 'link_organization',
                            code_org varchar path 'code_org', inn varchar path 'inn', name_org varchar path 'name_org',
                            link_mo integer path 'link_mo', code_mo varchar path 'code_mo', name_mo varchar path 'name_mo') loop
        insert into dbo.heat_calc (link, link_tarif, code_tarif, link_organization, code_org, inn, name_org, link_mo, code_mo, name_mo)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.link_tarif, r.code_tarif,
                r.link_organization, r.code_org, r.inn, r.name_org, r.link_mo, r.code_mo, r.name_mo)
        on conflict (link) do update set link_tarif = excluded.link_tarif, code_tarif = excluded.code_tarif,
            link_organization = excluded.link_organization, code_org = excluded.code_org, inn = excluded.inn, name_org = excluded.name_org,
            link_mo = excluded.link_mo, code_mo = excluded.code_mo, name_mo = excluded.name_mo;
    end loop;
end;
$$;

-- the links of the heat calculations to the municipalities (HEAT_REL_CALC_MO, DictionaryHeatRelCalcMOPresenter): the calculation
-- picked (link, code, name; its tariff) and the municipality picked (link, code, name)
create table if not exists dbo.heat_rel_calc_mo (
    link       integer primary key,
    link_calc  integer,
    code_calc  varchar(100),
    code_tarif varchar(100),
    name_calc  varchar(1000),
    link_mo    integer,
    code_mo    varchar(100),
    name_mo    varchar(1000)
);

create or replace function dbo.heat_rel_calc_mo_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_calc integer, code_calc varchar, code_tarif varchar, name_calc varchar, link_mo integer, code_mo varchar, name_mo varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.link_calc, d.code_calc, d.code_tarif, d.name_calc,
           d.link_mo, d.code_mo, d.name_mo
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.heat_rel_calc_mo d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.heat_rel_calc_mo_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            link_calc integer path 'link_calc', code_calc varchar path 'code_calc', code_tarif varchar path 'code_tarif',
                            name_calc varchar path 'name_calc', link_mo integer path 'link_mo', code_mo varchar path 'code_mo',
                            name_mo varchar path 'name_mo') loop
        insert into dbo.heat_rel_calc_mo (link, link_calc, code_calc, code_tarif, name_calc, link_mo, code_mo, name_mo)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.link_calc, r.code_calc,
                r.code_tarif, r.name_calc, r.link_mo, r.code_mo, r.name_mo)
        on conflict (link) do update set link_calc = excluded.link_calc, code_calc = excluded.code_calc, code_tarif = excluded.code_tarif,
            name_calc = excluded.name_calc, link_mo = excluded.link_mo, code_mo = excluded.code_mo, name_mo = excluded.name_mo;
    end loop;
end;
$$;

-- the chains of the heat orders (DICTIONARY_HEAT_PRIKAZ_CHAIN, DictionaryHeatPrikazChainPresenter): the new order and the old one
-- picked (link, number, date)
create table if not exists dbo.heat_prikaz_chain (
    link            integer primary key,
    link_prikaz_new integer,
    number_new      varchar(100),
    date_new        timestamp,
    link_prikaz_old integer,
    number_old      varchar(100),
    date_old        timestamp
);

create or replace function dbo.heat_prikaz_chain_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_prikaz_new integer, number_new varchar, date_new timestamp, link_prikaz_old integer, number_old varchar, date_old timestamp)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.link_prikaz_new, d.number_new, d.date_new,
           d.link_prikaz_old, d.number_old, d.date_old
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.heat_prikaz_chain d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.heat_prikaz_chain_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            link_prikaz_new integer path 'link_prikaz_new', number_new varchar path 'number_new', date_new timestamp path 'date_new',
                            link_prikaz_old integer path 'link_prikaz_old', number_old varchar path 'number_old', date_old timestamp path 'date_old') loop
        insert into dbo.heat_prikaz_chain (link, link_prikaz_new, number_new, date_new, link_prikaz_old, number_old, date_old)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.link_prikaz_new,
                r.number_new, r.date_new, r.link_prikaz_old, r.number_old, r.date_old)
        on conflict (link) do update set link_prikaz_new = excluded.link_prikaz_new, number_new = excluded.number_new,
            date_new = excluded.date_new, link_prikaz_old = excluded.link_prikaz_old, number_old = excluded.number_old,
            date_old = excluded.date_old;
    end loop;
end;
$$;

-- the heat orders (DICTIONARY_HEAT_PRIKAZ, DictionaryHeatPrikazPresenter): the number of the order of the record's link, as its
-- card keeps it (heat.sql's dbo.heat_prikaz; read when the list is, so plpgsql); the card writes the order, the list no column
create or replace function dbo.heat_prikaz_list_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp, number varchar)
language plpgsql as $$
begin
    return query
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, p.number
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.heat_prikaz p on p.link_prikaz = b.link
     order by b.code, b.link;
end;
$$;

-- the heat protocols (SVOD_HEAT_PROTOCOL, DictionaryHeatProtocolPresenter): the number of the protocol of the record's link, as its
-- card keeps it (heat.sql's dbo.heat_protocol), read as the orders' number is
create or replace function dbo.heat_protocol_list_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp, number varchar)
language plpgsql as $$
begin
    return query
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, p.number
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.heat_protocol p on p.link_protocol = b.link
     order by b.code, b.link;
end;
$$;

-- the regulatory acts of the forms 6 and 7 (DICTIONARY_NPA_FORM_6_7, DictionaryNPAForm_6_7_Presenter): the type of the act picked
-- from the universal dictionary (its code and its text)
create table if not exists dbo.npa_form_6_7 (
    link            integer primary key,
    npa_type        varchar(100),
    npa_type_string varchar(1000)
);

create or replace function dbo.npa_form_6_7_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               npa_type varchar, npa_type_string varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.npa_type, d.npa_type_string
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.npa_form_6_7 d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.npa_form_6_7_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            npa_type varchar path 'npa_type', npa_type_string varchar path 'npa_type_string') loop
        insert into dbo.npa_form_6_7 (link, npa_type, npa_type_string)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.npa_type, r.npa_type_string)
        on conflict (link) do update set npa_type = excluded.npa_type, npa_type_string = excluded.npa_type_string;
    end loop;
end;
$$;

-- the requisites of the organisations (DICTIONARY_ORG_REQ, DictOrgReqPresenter): the type of the data, the universal dictionary
-- picked and its column
create table if not exists dbo.dict_org_req (
    link              integer primary key,
    type_data         integer,
    link_diction      integer,
    diction_col_order smallint
);

create or replace function dbo.dict_org_req_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               type_data integer, link_diction integer, diction_col_order smallint)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.type_data, d.link_diction, d.diction_col_order
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.dict_org_req d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.dict_org_req_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            type_data integer path 'type_data', link_diction integer path 'link_diction',
                            diction_col_order smallint path 'diction_col_order') loop
        insert into dbo.dict_org_req (link, type_data, link_diction, diction_col_order)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.type_data,
                r.link_diction, r.diction_col_order)
        on conflict (link) do update set type_data = excluded.type_data, link_diction = excluded.link_diction,
            diction_col_order = excluded.diction_col_order;
    end loop;
end;
$$;

-- the settings of the synchronisation of the forms
create table if not exists dbo.sync_form_settings (
    link   integer primary key,
    is_new integer not null default 0
);

create or replace function dbo.sync_form_settings_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp, is_new integer)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, coalesce(d.is_new, 0)
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.sync_form_settings d on d.link = b.link
     order by b.code, b.link;
$$;

-- the users who may unlock the cells of forms
create table if not exists dbo.users_for_unlock_cells (
    link      integer primary key,
    link_user integer,
    loginame  varchar(200),
    fio       varchar(1000)
);

create or replace function dbo.users_for_unlock_cells_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_user integer, loginame varchar, fio varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.link_user, d.loginame, d.fio
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.users_for_unlock_cells d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.users_for_unlock_cells_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            link_user integer path 'link_user', loginame varchar path 'loginame', fio varchar path 'fio') loop
        insert into dbo.users_for_unlock_cells (link, link_user, loginame, fio)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.link_user,
                r.loginame, r.fio)
        on conflict (link) do update set link_user = excluded.link_user, loginame = excluded.loginame, fio = excluded.fio;
    end loop;
end;
$$;

-- the settings of the imports from Excel
create table if not exists dbo.excel_import_settings (
    link              integer primary key,
    path              varchar(1000),
    link_form         integer,
    form_code         varchar(100),
    begin_date        timestamp,
    end_date          timestamp,
    link_organization integer,
    organization      varchar(1000),
    link_budget       integer,
    budget            varchar(1000)
);

create or replace function dbo.excel_import_settings_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               path varchar, link_form integer, form_code varchar, begin_date timestamp, end_date timestamp,
               link_organization integer, organization varchar, link_budget integer, budget varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.path, d.link_form, d.form_code, d.begin_date,
           d.end_date, d.link_organization, d.organization, d.link_budget, d.budget
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.excel_import_settings d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.excel_import_settings_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end', path varchar path 'path',
                            link_form integer path 'link_form', form_code varchar path 'form_code', begin_date timestamp path 'begin_date',
                            end_date timestamp path 'end_date', link_organization integer path 'link_organization',
                            organization varchar path 'organization', link_budget integer path 'link_budget', budget varchar path 'budget') loop
        insert into dbo.excel_import_settings (link, path, link_form, form_code, begin_date, end_date, link_organization, organization,
                                               link_budget, budget)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.path, r.link_form,
                r.form_code, r.begin_date, r.end_date, r.link_organization, r.organization, r.link_budget, r.budget)
        on conflict (link) do update set path = excluded.path, link_form = excluded.link_form, form_code = excluded.form_code,
            begin_date = excluded.begin_date, end_date = excluded.end_date, link_organization = excluded.link_organization,
            organization = excluded.organization, link_budget = excluded.link_budget, budget = excluded.budget;
    end loop;
end;
$$;

-- the reorganisations of the organisations
create table if not exists dbo.dictionary_reorganization (
    link              integer primary key,
    link_organization integer,
    name_short        varchar(1000),
    inn               varchar(20)
);

create or replace function dbo.dictionary_reorganization_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_organization integer, name_short varchar, inn varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.link_organization, d.name_short, d.inn
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.dictionary_reorganization d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.dictionary_reorganization_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            link_organization integer path 'link_organization', name_short varchar path 'name_short', inn varchar path 'inn') loop
        insert into dbo.dictionary_reorganization (link, link_organization, name_short, inn)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.link_organization,
                r.name_short, r.inn)
        on conflict (link) do update set link_organization = excluded.link_organization, name_short = excluded.name_short,
            inn = excluded.inn;
    end loop;
end;
$$;

-- the exchange of the forms of order 243n
create table if not exists dbo.dictionary_243n_eod (
    link              integer primary key,
    form_code         varchar(100),
    link_organization integer,
    organization      varchar(1000),
    link_budget       integer,
    budget            varchar(1000)
);

create or replace function dbo.dictionary_243n_eod_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               form_code varchar, link_organization integer, organization varchar, link_budget integer, budget varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.form_code, d.link_organization, d.organization,
           d.link_budget, d.budget
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.dictionary_243n_eod d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.dictionary_243n_eod_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end', form_code varchar path 'form_code',
                            link_organization integer path 'link_organization', organization varchar path 'organization',
                            link_budget integer path 'link_budget', budget varchar path 'budget') loop
        insert into dbo.dictionary_243n_eod (link, form_code, link_organization, organization, link_budget, budget)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.form_code,
                r.link_organization, r.organization, r.link_budget, r.budget)
        on conflict (link) do update set form_code = excluded.form_code, link_organization = excluded.link_organization,
            organization = excluded.organization, link_budget = excluded.link_budget, budget = excluded.budget;
    end loop;
end;
$$;

-- the forms sent to the electronic archive
create table if not exists dbo.eod_mskearc_form (
    link      integer primary key,
    form_code varchar(100),
    num_code  varchar(100),
    pid       varchar(100)
);

create or replace function dbo.eod_mskearc_form_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               form_code varchar, num_code varchar, pid varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.form_code, d.num_code, d.pid
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.eod_mskearc_form d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.eod_mskearc_form_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end', form_code varchar path 'form_code',
                            num_code varchar path 'num_code', pid varchar path 'pid') loop
        insert into dbo.eod_mskearc_form (link, form_code, num_code, pid)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.form_code,
                r.num_code, r.pid)
        on conflict (link) do update set form_code = excluded.form_code, num_code = excluded.num_code, pid = excluded.pid;
    end loop;
end;
$$;

-- the versions of the heat tariffs
create table if not exists dbo.heat_version (
    link         integer primary key,
    link_tarif   integer,
    code_tarif   varchar(100),
    link_variant integer,
    code_variant varchar(100)
);

create or replace function dbo.heat_version_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_tarif integer, code_tarif varchar, link_variant integer, code_variant varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.link_tarif, d.code_tarif, d.link_variant, d.code_variant
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.heat_version d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.heat_version_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end', link_tarif integer path 'link_tarif',
                            code_tarif varchar path 'code_tarif', link_variant integer path 'link_variant',
                            code_variant varchar path 'code_variant') loop
        insert into dbo.heat_version (link, link_tarif, code_tarif, link_variant, code_variant)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.link_tarif,
                r.code_tarif, r.link_variant, r.code_variant)
        on conflict (link) do update set link_tarif = excluded.link_tarif, code_tarif = excluded.code_tarif,
            link_variant = excluded.link_variant, code_variant = excluded.code_variant;
    end loop;
end;
$$;

-- the tasks of the heat orders
create table if not exists dbo.heat_task_prikaz (
    link        integer primary key,
    link_task   integer,
    link_prikaz integer,
    number      varchar(100),
    "date"      timestamp,
    begin_date  timestamp,
    end_date    timestamp
);

create or replace function dbo.heat_task_prikaz_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_task integer, link_prikaz integer, number varchar, "date" timestamp, begin_date timestamp, end_date timestamp)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.link_task, d.link_prikaz, d.number, d."date",
           d.begin_date, d.end_date
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.heat_task_prikaz d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.heat_task_prikaz_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end', link_task integer path 'link_task',
                            link_prikaz integer path 'link_prikaz', number varchar path 'number', "date" timestamp path 'date',
                            begin_date timestamp path 'begin_date', end_date timestamp path 'end_date') loop
        insert into dbo.heat_task_prikaz (link, link_task, link_prikaz, number, "date", begin_date, end_date)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.link_task,
                r.link_prikaz, r.number, r."date", r.begin_date, r.end_date)
        on conflict (link) do update set link_task = excluded.link_task, link_prikaz = excluded.link_prikaz, number = excluded.number,
            "date" = excluded."date", begin_date = excluded.begin_date, end_date = excluded.end_date;
    end loop;
end;
$$;

-- the organisations and budgets whose reports are loaded from the Electronic Budget
create table if not exists dbo.eb_dict_reports (
    link              integer primary key,
    link_organization integer,
    organization      varchar(1000),
    link_budget       integer,
    budget            varchar(1000),
    budget_code       varchar(100),
    kbp               varchar(100),
    vb                varchar(100)
);

create or replace function dbo.eb_dict_reports_get(v_entity_id text, v_date text default null, v_links text default null)
returns table (link integer, entity_id varchar, code varchar, name varchar, date_begin timestamp, date_end timestamp,
               link_organization integer, organization varchar, link_budget integer, budget varchar, budget_code varchar,
               kbp varchar, vb varchar)
language sql as $$
    select b.link, b.entity_id, b.code, b.name, b.date_begin, b.date_end, d.link_organization, d.organization, d.link_budget,
           d.budget, d.budget_code, d.kbp, d.vb
      from dbo.base_dictionary_get(v_entity_id, v_date, v_links) b
      left join dbo.eb_dict_reports d on d.link = b.link
     order by b.code, b.link;
$$;

create or replace function dbo.eb_dict_reports_save(v_xdata text)
returns void
language plpgsql as $$
declare
    r record;
begin
    for r in select * from xmltable('//tabBaseDictionary' passing xmlparse(document v_xdata)
                    columns link integer path 'link', entity_id varchar path 'entity_id', code varchar path 'code', name varchar path 'name',
                            date_begin timestamp path 'date_begin', date_end timestamp path 'date_end',
                            link_organization integer path 'link_organization', organization varchar path 'organization',
                            link_budget integer path 'link_budget', budget varchar path 'budget', budget_code varchar path 'budget_code',
                            kbp varchar path 'kbp', vb varchar path 'vb') loop
        insert into dbo.eb_dict_reports (link, link_organization, organization, link_budget, budget, budget_code, kbp, vb)
        values (dbo.base_dictionary_record_save(r.link, r.entity_id, r.code, r.name, r.date_begin, r.date_end), r.link_organization,
                r.organization, r.link_budget, r.budget, r.budget_code, r.kbp, r.vb)
        on conflict (link) do update set link_organization = excluded.link_organization, organization = excluded.organization,
            link_budget = excluded.link_budget, budget = excluded.budget, budget_code = excluded.budget_code, kbp = excluded.kbp,
            vb = excluded.vb;
    end loop;
end;
$$;
