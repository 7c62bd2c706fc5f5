-- The organisations edited in the editor of the tree of organisations and budgets (132's
-- DomainModels.BudgetHierarchy.BudgetHierarchyModel2.SaveOrganizations behind 031's
-- Presenters/BudgetHierarchy/BudgetHierarchyPresenter2): an organisation with a link is updated,
-- one without is added. No part names this procedure: it is named here after the editor's job.
-- Table dbo.organization: org_rubp.sql (run it first). PostgreSQL; the columns of the rows as the
-- data set's XML (upper or lower case).
create schema if not exists dbo;

create or replace function dbo.save_budget_tree_organizations(v_xdata text)
returns table (error text)
language plpgsql as $$
declare
    x xml := cast(v_xdata as xml);
begin
    create temporary table if not exists tmp_budget_tree_org (link_organization integer, code varchar, name varchar, inn varchar, kpp varchar) on commit drop;
    insert into tmp_budget_tree_org
    select coalesce(t.link_u, t.link_l), coalesce(t.code_u, t.code_l), coalesce(t.name_u, t.name_l), coalesce(t.inn_u, t.inn_l), coalesce(t.kpp_u, t.kpp_l)
      from xmltable('/*/ORGANIZATIONS' passing x columns
                    link_u integer path 'LINK_ORGANIZATION', link_l integer path 'link_organization',
                    code_u varchar path 'CODE', code_l varchar path 'code', name_u varchar path 'NAME', name_l varchar path 'name',
                    inn_u varchar path 'INN', inn_l varchar path 'inn', kpp_u varchar path 'KPP', kpp_l varchar path 'kpp') t;
    update dbo.organization o set code = coalesce(t.code, o.code), name = t.name, inn = t.inn, kpp = t.kpp
      from tmp_budget_tree_org t where t.link_organization > 0 and o.link_organization = t.link_organization;
    insert into dbo.organization (code, name, inn, kpp)
    select t.code, t.name, t.inn, t.kpp from tmp_budget_tree_org t where coalesce(t.link_organization, 0) <= 0 and t.code is not null;
    return query select 'Не указан код организации ' || coalesce(t.name, '') from tmp_budget_tree_org t where coalesce(t.link_organization, 0) <= 0 and t.code is null;
end;
$$;
