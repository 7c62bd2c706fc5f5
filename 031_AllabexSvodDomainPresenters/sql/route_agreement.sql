-- Approval routes (132's RouteAgreementEditModel and RouteAgreementFormNastrModel); no part names these
-- objects, so they are named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.route_agreement: a route (name, allowed saved-form statuses, curator user or curator group);
--   dbo.route_agreement_user: its approvers (users or roles) in order;
--   dbo.route_agreement_form, dbo.route_agreement_form_attribute: its forms and their attribute values;
--   dbo.route_agreement_form_type, dbo.route_agreement_form_type_object: the tables of each form set up
--     in the route and the dictionary codes chosen for each;
--   dbo.route_agreement_budget: the budget/organization pairs of the route;
--   dbo.route_agreement_get, dbo.route_agreement_users_get, dbo.route_agreement_forms_get,
--   dbo.route_agreement_form_attributes_get, dbo.route_agreement_form_types_get,
--   dbo.route_agreement_form_type_objects_get, dbo.route_agreement_budgets_get (v_link_route_agreement):
--     read them;
--   dbo.route_agreement_form_tables_get(v_link_form): the tables of a form with the dictionary of their
--     sidewall (dbo.report_form_table of report_svod_settings.sql, column link_diction_sidewall added here);
--   dbo.route_agreement_save(v_link_route_agreement, v_xdata): writes the whole route (v_xdata: the XML of
--     the data set, tables tabDescription, tabUsers, tabForms, tabFormAttributes, tabFormTypes,
--     tabFormTypeObjects, tabBudgets; negative links are new rows) and returns the route's link; the route
--     is the record of the routes' list (the generic list ROUTE_AGREEMENT) of its link.
create schema if not exists dbo;

create table if not exists dbo.route_agreement (
    link_route_agreement serial primary key,
    name                 varchar(1000),
    statuses             varchar(1000),
    link_curator_user    integer,
    curator_user_name    varchar(500),
    link_curator_group   integer,
    curator_group_name   varchar(500)
);

create table if not exists dbo.route_agreement_user (
    link_route_agreement integer not null references dbo.route_agreement (link_route_agreement) on delete cascade,
    link_user            integer not null,
    login                varchar(500),
    "order"              integer not null default 0,
    all_check            boolean not null default false,
    is_role              boolean not null default false
);

create table if not exists dbo.route_agreement_form (
    link_route_agreement_form serial primary key,
    link_route_agreement      integer not null references dbo.route_agreement (link_route_agreement) on delete cascade,
    link_form                 integer not null,
    name                      varchar(1000),
    attributes                varchar(4000)
);

create table if not exists dbo.route_agreement_form_attribute (
    link_route_agreement      integer not null,
    link_route_agreement_form integer not null references dbo.route_agreement_form (link_route_agreement_form) on delete cascade,
    link_attribute            integer not null,
    name                      varchar(1000),
    link_diction              integer,
    diction_col_order         smallint,
    value                     varchar(1000)
);

create table if not exists dbo.route_agreement_form_type (
    link_route_agreement_form_type_link serial primary key,
    link_route_agreement                integer not null,
    link_route_agreement_form           integer not null references dbo.route_agreement_form (link_route_agreement_form) on delete cascade,
    link_table                          integer not null
);

create table if not exists dbo.route_agreement_form_type_object (
    link_route_agreement_form_type_link integer not null references dbo.route_agreement_form_type (link_route_agreement_form_type_link) on delete cascade,
    code                                varchar(100) not null
);

create table if not exists dbo.route_agreement_budget (
    link_route_agreement integer not null references dbo.route_agreement (link_route_agreement) on delete cascade,
    link_budget          integer not null,
    link_organization    integer not null
);

create table if not exists dbo.report_form_table (
    link_table serial primary key,
    link_form  integer not null,
    code       varchar(100),
    name       varchar(1000)
);
alter table dbo.report_form_table add column if not exists link_diction_sidewall integer;

create or replace function dbo.route_agreement_get(v_link_route_agreement integer)
returns table (link_route_agreement integer, name varchar, statuses varchar, link_curator_user integer,
               curator_user_name varchar, link_curator_group integer, curator_group_name varchar)
language sql as $$
    select r.link_route_agreement, r.name, r.statuses, r.link_curator_user, r.curator_user_name,
           r.link_curator_group, r.curator_group_name
      from dbo.route_agreement r where r.link_route_agreement = v_link_route_agreement;
$$;

create or replace function dbo.route_agreement_users_get(v_link_route_agreement integer)
returns table (link_route_agreement integer, link_user integer, login varchar, "order" integer, all_check boolean, is_role boolean)
language sql as $$
    select u.link_route_agreement, u.link_user, u.login, u."order", u.all_check, u.is_role
      from dbo.route_agreement_user u where u.link_route_agreement = v_link_route_agreement
     order by u."order", u.link_user;
$$;

create or replace function dbo.route_agreement_forms_get(v_link_route_agreement integer)
returns table (link_route_agreement_form integer, link_route_agreement integer, link_form integer, name varchar, attributes varchar)
language sql as $$
    select f.link_route_agreement_form, f.link_route_agreement, f.link_form, f.name, f.attributes
      from dbo.route_agreement_form f where f.link_route_agreement = v_link_route_agreement
     order by f.link_route_agreement_form;
$$;

create or replace function dbo.route_agreement_form_attributes_get(v_link_route_agreement integer)
returns table (link_route_agreement integer, link_route_agreement_form integer, link_attribute integer, name varchar,
               link_diction integer, diction_col_order smallint, value varchar)
language sql as $$
    select a.link_route_agreement, a.link_route_agreement_form, a.link_attribute, a.name, a.link_diction,
           a.diction_col_order, a.value
      from dbo.route_agreement_form_attribute a where a.link_route_agreement = v_link_route_agreement;
$$;

create or replace function dbo.route_agreement_form_types_get(v_link_route_agreement integer)
returns table (link_route_agreement_form_type_link integer, link_route_agreement integer, link_route_agreement_form integer, link_table integer)
language sql as $$
    select t.link_route_agreement_form_type_link, t.link_route_agreement, t.link_route_agreement_form, t.link_table
      from dbo.route_agreement_form_type t where t.link_route_agreement = v_link_route_agreement;
$$;

create or replace function dbo.route_agreement_form_type_objects_get(v_link_route_agreement integer)
returns table (link_route_agreement_form_type_link integer, code varchar)
language sql as $$
    select o.link_route_agreement_form_type_link, o.code
      from dbo.route_agreement_form_type_object o
      join dbo.route_agreement_form_type t on t.link_route_agreement_form_type_link = o.link_route_agreement_form_type_link
     where t.link_route_agreement = v_link_route_agreement;
$$;

create or replace function dbo.route_agreement_budgets_get(v_link_route_agreement integer)
returns table (link_route_agreement integer, link_budget integer, link_organization integer)
language sql as $$
    select b.link_route_agreement, b.link_budget, b.link_organization
      from dbo.route_agreement_budget b where b.link_route_agreement = v_link_route_agreement;
$$;

create or replace function dbo.route_agreement_form_tables_get(v_link_form integer)
returns table (link_table integer, link_form integer, code varchar, name varchar, link_diction_sidewall integer)
language sql as $$
    select t.link_table, t.link_form, t.code, t.name, t.link_diction_sidewall
      from dbo.report_form_table t where t.link_form = v_link_form
     order by t.code, t.link_table;
$$;

create or replace function dbo.route_agreement_save(v_link_route_agreement integer, v_xdata text)
returns integer
language plpgsql as $$
declare
    v_doc  xml := xmlparse(document v_xdata);
    v_link integer := v_link_route_agreement;
    r      record;
    v_new  integer;
begin
    -- the route is also a record of the routes' list (ROUTE_AGREEMENT: base_dictionary.sql), under the same link
    if v_link < 0 then
        insert into dbo.base_dictionary_row (entity_id) values ('ROUTE_AGREEMENT') returning link into v_link;
        insert into dbo.route_agreement (link_route_agreement) values (v_link);
    end if;
    update dbo.route_agreement d
       set name = x.name, statuses = x.statuses, link_curator_user = x.link_curator_user,
           curator_user_name = x.curator_user_name, link_curator_group = x.link_curator_group,
           curator_group_name = x.curator_group_name
      from xmltable('//tabDescription' passing v_doc columns
                    name varchar path 'name', statuses varchar path 'statuses',
                    link_curator_user integer path 'link_curator_user', curator_user_name varchar path 'curator_user_name',
                    link_curator_group integer path 'link_curator_group', curator_group_name varchar path 'curator_group_name') x
     where d.link_route_agreement = v_link;
    update dbo.base_dictionary_row b set name = d.name from dbo.route_agreement d
     where d.link_route_agreement = v_link and b.link = v_link and b.entity_id = 'ROUTE_AGREEMENT';

    delete from dbo.route_agreement_user where link_route_agreement = v_link;
    delete from dbo.route_agreement_budget where link_route_agreement = v_link;
    delete from dbo.route_agreement_form where link_route_agreement = v_link;

    insert into dbo.route_agreement_user (link_route_agreement, link_user, login, "order", all_check, is_role)
    select v_link, x.link_user, x.login, coalesce(x."order", 0), coalesce(x.all_check, false), coalesce(x.is_role, false)
      from xmltable('//tabUsers' passing v_doc columns link_user integer path 'link_user', login varchar path 'login',
                    "order" integer path 'order', all_check boolean path 'all_check', is_role boolean path 'is_role') x;

    insert into dbo.route_agreement_budget (link_route_agreement, link_budget, link_organization)
    select v_link, x.link_budget, x.link_organization
      from xmltable('//tabBudgets' passing v_doc columns link_budget integer path 'link_budget',
                    link_organization integer path 'link_organization') x;

    create temp table if not exists tmp_route_form_map (old_link integer, new_link integer) on commit drop;
    create temp table if not exists tmp_route_type_map (old_link integer, new_link integer) on commit drop;
    delete from tmp_route_form_map;
    delete from tmp_route_type_map;

    for r in select * from xmltable('//tabForms' passing v_doc columns
                 link_route_agreement_form integer path 'link_route_agreement_form', link_form integer path 'link_form',
                 name varchar path 'name', attributes varchar path 'attributes') loop
        insert into dbo.route_agreement_form (link_route_agreement, link_form, name, attributes)
        values (v_link, r.link_form, r.name, r.attributes) returning link_route_agreement_form into v_new;
        insert into tmp_route_form_map values (r.link_route_agreement_form, v_new);
    end loop;

    insert into dbo.route_agreement_form_attribute (link_route_agreement, link_route_agreement_form, link_attribute, name,
                                                    link_diction, diction_col_order, value)
    select v_link, m.new_link, x.link_attribute, x.name, x.link_diction, x.diction_col_order, x.value
      from xmltable('//tabFormAttributes' passing v_doc columns
                    link_route_agreement_form integer path 'link_route_agreement_form', link_attribute integer path 'link_attribute',
                    name varchar path 'name', link_diction integer path 'link_diction',
                    diction_col_order smallint path 'diction_col_order', value varchar path 'value') x
      join tmp_route_form_map m on m.old_link = x.link_route_agreement_form;

    for r in select x.link_route_agreement_form_type_link, m.new_link, x.link_table
               from xmltable('//tabFormTypes' passing v_doc columns
                        link_route_agreement_form_type_link integer path 'link_route_agreement_form_type_link',
                        link_route_agreement_form integer path 'link_route_agreement_form',
                        link_table integer path 'link_table') x
               join tmp_route_form_map m on m.old_link = x.link_route_agreement_form loop
        insert into dbo.route_agreement_form_type (link_route_agreement, link_route_agreement_form, link_table)
        values (v_link, r.new_link, r.link_table) returning link_route_agreement_form_type_link into v_new;
        insert into tmp_route_type_map values (r.link_route_agreement_form_type_link, v_new);
    end loop;

    insert into dbo.route_agreement_form_type_object (link_route_agreement_form_type_link, code)
    select m.new_link, x.code
      from xmltable('//tabFormTypeObjects' passing v_doc columns
                    link_route_agreement_form_type_link integer path 'link_route_agreement_form_type_link',
                    code varchar path 'code') x
      join tmp_route_type_map m on m.old_link = x.link_route_agreement_form_type_link;

    return v_link;
end;
$$;
