-- The tree of organisations and budgets (the budget hierarchy) and its versions, as 132's
-- LoadDataProxy reads them for the tree screens (UserPresenter's tree of rights, the report
-- navigation's filter, the selections) and BudgetHierarchyModel2.ConfigureVersionsTable names its
-- nodes: the dictionaries of budgets and of the types of organisations, the versions of the tree
-- (a version begins on date and ends on end_date) and their nodes. The rights of the groups on the
-- nodes and the users with rights on them come from user_admin.sql's dbo.svod_user_org_access.
-- No part names these tables and procedures: they are named here after the screens' jobs.
-- PostgreSQL: the arguments are named v_<name of the caller's parameter>. Runs after org_rubp.sql
-- (dbo.organization) and user_admin.sql (the users, their groups and rights).
create schema if not exists dbo;

alter table dbo.organization add column if not exists link_org_type integer;

create table if not exists dbo.budget (
    link_budget serial primary key,
    code        varchar(50) not null,
    name        varchar(1000)
);

create table if not exists dbo.org_type (
    link_org_type serial primary key,
    name          varchar(500)
);

create table if not exists dbo.budget_tree_history (
    link_history serial primary key,
    date         date not null,
    end_date     date
);

create table if not exists dbo.budget_hierarchy (
    link_budget_hierarchy serial primary key,
    link_history          integer not null,
    link_parent           integer,
    "order"               integer not null default 0,
    type                  integer not null default 0,
    link_budget           integer,
    link_organization     integer
);

-- the days of the versions as timestamps: the screens read DATE and END_DATE as DateTime
create or replace function dbo.get_budget_tree_versions()
returns table (link_history integer, date timestamp, end_date timestamp)
language sql as $$
    select h.link_history, h.date::timestamp, h.end_date::timestamp from dbo.budget_tree_history h order by h.date;
$$;

create or replace function dbo.get_dict_budgets(v_link_budget integer default null)
returns table (link_budget integer, code varchar, name varchar)
language sql as $$
    select b.link_budget, b.code, b.name from dbo.budget b where v_link_budget is null or b.link_budget = v_link_budget order by b.code;
$$;

create or replace function dbo.get_dict_org_types(v_link_org_type integer default null)
returns table (link_org_type integer, name varchar)
language sql as $$
    select t.link_org_type, t.name from dbo.org_type t where v_link_org_type is null or t.link_org_type = v_link_org_type order by t.name;
$$;

-- the nodes of a version, with the type of each node's organisation and whether rights on the forms are given on it
create or replace function dbo.get_budget_tree_for_admin(v_link_history integer default null)
returns table (link_budget_hierarchy integer, link_history integer, link_parent integer, "order" integer, type integer,
               link_budget integer, link_organization integer, link_org_type integer, exist_form_permission integer)
language sql as $$
    select h.link_budget_hierarchy, h.link_history, h.link_parent, h."order", h.type, h.link_budget, h.link_organization, o.link_org_type,
           case when exists (select 1 from dbo.svod_user_form_access a
                              where a.link_budget = h.link_budget and a.link_organization = h.link_organization) then 1 else 0 end
      from dbo.budget_hierarchy h left join dbo.organization o on o.link_organization = h.link_organization
     where h.link_history = v_link_history
     order by h.link_parent nulls first, h."order";
$$;

-- the nodes of a version the signed-in user (by login) or the user's groups have rights on
create or replace function dbo.get_budget_tree_for_user(v_link_history integer default null)
returns table (link_budget_hierarchy integer, link_history integer, link_parent integer, "order" integer, type integer,
               link_budget integer, link_organization integer, link_org_type integer)
language sql as $$
    select h.link_budget_hierarchy, h.link_history, h.link_parent, h."order", h.type, h.link_budget, h.link_organization, o.link_org_type
      from dbo.budget_hierarchy h left join dbo.organization o on o.link_organization = h.link_organization
     where h.link_history = v_link_history
       and exists (select 1 from dbo.svod_user_org_access a join dbo.svod_user u on u.link = a.link_user
                    where u.login = session_user and a.link_budget is not distinct from h.link_budget
                      and (a.link_organization is null or a.link_organization = h.link_organization)
                   union all
                   select 1 from dbo.svod_user_org_access a join dbo.svod_user_group g on g.link_group = a.link_user join dbo.svod_user u on u.link = g.link_user
                    where u.login = session_user and a.link_budget is not distinct from h.link_budget
                      and (a.link_organization is null or a.link_organization = h.link_organization))
     order by h.link_parent nulls first, h."order";
$$;

-- the nodes of the version in force today with whether the groups of the user give rights on them
-- (v_app_mode: the mode of the application the rights are read for; one set of rights here)
create or replace function dbo.get_group_right_tree(v_user_link integer default null, v_app_mode integer default 0)
returns table (link_budget_hierarchy integer, link_history integer, link_parent integer, "order" integer,
               link_budget integer, link_organization integer, has_right integer)
language sql as $$
    select h.link_budget_hierarchy, h.link_history, h.link_parent, h."order", h.link_budget, h.link_organization,
           case when exists (select 1 from dbo.svod_user_org_access a join dbo.svod_user_group g on g.link_group = a.link_user
                              where g.link_user = v_user_link and a.link_budget is not distinct from h.link_budget
                                and (a.link_organization is null or a.link_organization = h.link_organization)) then 1 else 0 end
      from dbo.budget_hierarchy h
     where h.link_history = (select v.link_history from dbo.budget_tree_history v where v.date <= current_date order by v.date desc limit 1)
     order by h.link_parent nulls first, h."order";
$$;

-- the users (other than v_user_link) with rights on the nodes v_tree_links (links separated by
-- commas; all nodes: null) of the version v_version_link, in force on v_date; v_mode: what the list
-- is for (Allabex.Core.DomainObjects.OutcomeIdentifiers.SettingMode), one list here
create or replace function dbo.get_users_list(v_mode integer default 0, v_date timestamp default null, v_tree_links text default null,
    v_version_link integer default null, v_user_link integer default null)
returns table (link_budget_hierarchy integer, link_user integer, login varchar, name varchar, date_begin date, date_end date)
language sql as $$
    select h.link_budget_hierarchy, u.link, u.login, u.name, a.date_begin, a.date_end
      from dbo.budget_hierarchy h
      join dbo.svod_user_org_access a on a.link_budget is not distinct from h.link_budget
                                     and (a.link_organization is null or a.link_organization = h.link_organization)
      join dbo.svod_user u on u.link = a.link_user
     where h.link_history = v_version_link
       and (v_tree_links is null or h.link_budget_hierarchy in (select trim(p)::integer from unnest(string_to_array(v_tree_links, ',')) p where trim(p) <> ''))
       and (v_date is null or (coalesce(a.date_begin, v_date::date) <= v_date::date and coalesce(a.date_end, v_date::date) >= v_date::date))
       and u.link is distinct from v_user_link and not u.is_deleted
     order by h.link_budget_hierarchy, u.login;
$$;
