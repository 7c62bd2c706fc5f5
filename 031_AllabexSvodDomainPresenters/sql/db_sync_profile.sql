-- The profiles of the synchronisation of the databases (132's DomainModels.Schedule.DataBaseSyncProfileModel
-- behind 031's Presenters/Schedule/DataBaseSyncProfilePresenter): the remote database of a profile and
-- the forms, periods, universal dictionaries and organisations it synchronises. No part names these
-- tables and procedures: they are named here after the editor's job. PostgreSQL: the arguments are
-- named v_<name of the caller's parameter>; the read returns its result sets as cursors. A profile is
-- the record of the profiles' list (the generic list ID_DICTIONARY_DB_SYNC_OPTIONS_LIST) of its link.
create schema if not exists dbo;

create table if not exists dbo.db_sync_profile (
    link_sync_profile serial primary key,
    name              varchar(500),
    server            varchar(500),
    database_name     varchar(500),
    login             varchar(100),
    password          varchar(500)
);

create table if not exists dbo.db_sync_profile_form (
    link_sync_profile integer not null,
    code_form         varchar(100) not null,
    name              varchar(1000),
    primary key (link_sync_profile, code_form)
);

create table if not exists dbo.db_sync_profile_period (
    link_sync_profile integer not null,
    "year"            integer not null,
    period_type       integer not null default 0,
    period_number     integer not null default 0,
    primary key (link_sync_profile, "year", period_type, period_number)
);

create table if not exists dbo.db_sync_profile_unidict (
    link_sync_profile integer not null,
    link_diction      integer not null,
    code              varchar(100),
    name              varchar(1000),
    name_short        varchar(500),
    primary key (link_sync_profile, link_diction)
);

create table if not exists dbo.db_sync_profile_org (
    link_sync_profile integer not null,
    link_budget       integer not null,
    link_organization integer not null,
    primary key (link_sync_profile, link_budget, link_organization)
);

create or replace function dbo.get_db_sync_profile(v_sync_profile_link integer)
returns setof refcursor
language plpgsql as $$
declare
    c_description refcursor := 'description';
    c_forms       refcursor := 'forms';
    c_periods     refcursor := 'periods';
    c_unidicts    refcursor := 'unidicts';
    c_tree        refcursor := 'budget_tree';
begin
    if exists (select 1 from dbo.db_sync_profile p where p.link_sync_profile = v_sync_profile_link) then
        open c_description for select p.link_sync_profile, p.name, p.server, p.database_name, p.login, p.password from dbo.db_sync_profile p where p.link_sync_profile = v_sync_profile_link;
    else
        -- a profile added on its list (ID_DICTIONARY_DB_SYNC_OPTIONS_LIST: base_dictionary.sql) and not saved yet: the list's record (columns of tables, so editable)
        open c_description for select r.link as link_sync_profile, r.name, p.server, p.database_name, p.login, p.password
          from dbo.base_dictionary_row r left join dbo.db_sync_profile p on p.link_sync_profile = r.link
         where r.link = v_sync_profile_link and r.entity_id = 'ID_DICTIONARY_DB_SYNC_OPTIONS_LIST';
    end if;
    return next c_description;
    open c_forms for select f.link_sync_profile, f.code_form, f.name from dbo.db_sync_profile_form f where f.link_sync_profile = v_sync_profile_link order by f.code_form;
    return next c_forms;
    open c_periods for select p.link_sync_profile, p."year", p.period_type, p.period_number from dbo.db_sync_profile_period p where p.link_sync_profile = v_sync_profile_link;
    return next c_periods;
    open c_unidicts for select u.link_sync_profile, u.link_diction, u.code, u.name, u.name_short from dbo.db_sync_profile_unidict u where u.link_sync_profile = v_sync_profile_link;
    return next c_unidicts;
    open c_tree for select o.link_sync_profile, o.link_budget, o.link_organization from dbo.db_sync_profile_org o where o.link_sync_profile = v_sync_profile_link;
    return next c_tree;
end;
$$;

-- writes the profile's description and adds the forms, periods, dictionaries and organisations given (the columns of the tables read, lower case)
create or replace function dbo.save_db_sync_profile(v_sync_profile_link integer, v_xdata text)
returns table (error text)
language plpgsql as $$
declare
    x xml := cast(v_xdata as xml);
begin
    -- a profile added on its list is written under the list record's link, and its name kept in step with the record
    insert into dbo.db_sync_profile (link_sync_profile, name)
    select r.link, r.name from dbo.base_dictionary_row r where r.link = v_sync_profile_link and r.entity_id = 'ID_DICTIONARY_DB_SYNC_OPTIONS_LIST'
    on conflict do nothing;
    update dbo.db_sync_profile p set name = t.name, server = t.server, database_name = t.database_name, login = t.login, password = t.password
    from xmltable('//DESCRIPTION' passing x columns name varchar path 'name', server varchar path 'server', database_name varchar path 'database_name',
        login varchar path 'login', password varchar path 'password') t
    where p.link_sync_profile = v_sync_profile_link;
    update dbo.base_dictionary_row r set name = p.name from dbo.db_sync_profile p
     where p.link_sync_profile = v_sync_profile_link and r.link = v_sync_profile_link and r.entity_id = 'ID_DICTIONARY_DB_SYNC_OPTIONS_LIST';
    insert into dbo.db_sync_profile_form (link_sync_profile, code_form, name)
    select v_sync_profile_link, t.code_form, t.name from xmltable('//FORMS' passing x columns code_form varchar path 'code_form', name varchar path 'name') t
    on conflict do nothing;
    insert into dbo.db_sync_profile_period (link_sync_profile, "year", period_type, period_number)
    select v_sync_profile_link, t."year", coalesce(t.period_type, 0), coalesce(t.period_number, 0)
    from xmltable('//PERIODS' passing x columns "year" integer path 'year', period_type integer path 'period_type', period_number integer path 'period_number') t
    on conflict do nothing;
    insert into dbo.db_sync_profile_unidict (link_sync_profile, link_diction, code, name, name_short)
    select v_sync_profile_link, t.link_diction, t.code, t.name, t.name_short from xmltable('//UNIDICTS' passing x
        columns link_diction integer path 'link_diction', code varchar path 'code', name varchar path 'name', name_short varchar path 'name_short') t
    on conflict do nothing;
    insert into dbo.db_sync_profile_org (link_sync_profile, link_budget, link_organization)
    select v_sync_profile_link, t.link_budget, t.link_organization
    from xmltable('//BUDGET_TREE' passing x columns link_budget integer path 'link_budget', link_organization integer path 'link_organization') t
    on conflict do nothing;
    -- the rows deleted on the screen (<table>_DELETED, 132's DataBaseSyncProfileModel)
    delete from dbo.db_sync_profile_form f using xmltable('//FORMS_DELETED' passing x columns code_form varchar path 'code_form') t
     where f.link_sync_profile = v_sync_profile_link and f.code_form = t.code_form;
    delete from dbo.db_sync_profile_period p using xmltable('//PERIODS_DELETED' passing x columns "year" integer path 'year', period_type integer path 'period_type',
        period_number integer path 'period_number') t
     where p.link_sync_profile = v_sync_profile_link and p."year" = t."year" and p.period_type = coalesce(t.period_type, 0) and p.period_number = coalesce(t.period_number, 0);
    delete from dbo.db_sync_profile_unidict u using xmltable('//UNIDICTS_DELETED' passing x columns link_diction integer path 'link_diction') t
     where u.link_sync_profile = v_sync_profile_link and u.link_diction = t.link_diction;
    delete from dbo.db_sync_profile_org o using xmltable('//BUDGET_TREE_DELETED' passing x columns link_budget integer path 'link_budget', link_organization integer path 'link_organization') t
     where o.link_sync_profile = v_sync_profile_link and o.link_budget = t.link_budget and o.link_organization = t.link_organization;
    return;
end;
$$;
