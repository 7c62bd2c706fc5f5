-- The organisations and budgets of the filters of the expenditure codes (CSR) (132's DictionaryCSRFilterModel behind 031's
-- Presenters/Dictionary/SystemDictions/DictionaryCSRFilterPresenter). No part names these objects, so they are named after
-- the job (PostgreSQL):
--   dbo.csr_filter_organization, dbo.csr_filter_budget: the organisations and the budgets of each filter;
--   dbo.csr_filter_organizations_get, dbo.csr_filter_budgets_get: read them (the filter's link first);
--   dbo.csr_filter_links_save(v_xdata): writes the changed rows (the data set's XML: tables tabOrganizations, tabBudgets,
--     column row_state Added/Modified/Deleted: a deleted row is removed, an added one inserted).
create schema if not exists dbo;

create table if not exists dbo.csr_filter_organization (
    link_csr_filter   integer not null,
    link_organization integer not null,
    primary key (link_csr_filter, link_organization)
);

create table if not exists dbo.csr_filter_budget (
    link_csr_filter integer not null,
    link_budget     integer not null,
    primary key (link_csr_filter, link_budget)
);

create or replace function dbo.csr_filter_organizations_get()
returns table (link_csr_filter integer, link_organization integer)
language sql as $$
    select o.link_csr_filter, o.link_organization from dbo.csr_filter_organization o order by 1, 2;
$$;

create or replace function dbo.csr_filter_budgets_get()
returns table (link_csr_filter integer, link_budget integer)
language sql as $$
    select b.link_csr_filter, b.link_budget from dbo.csr_filter_budget b order by 1, 2;
$$;

create or replace function dbo.csr_filter_links_save(v_xdata text)
returns void
language plpgsql as $$
declare
    x xml := xmlparse(document v_xdata);
begin
    delete from dbo.csr_filter_organization o
     using xmltable('//tabOrganizations' passing x columns link_csr_filter integer path 'link_csr_filter',
                    link_organization integer path 'link_organization', row_state text path 'row_state') t
     where o.link_csr_filter = t.link_csr_filter and o.link_organization = t.link_organization and t.row_state = 'Deleted';
    insert into dbo.csr_filter_organization (link_csr_filter, link_organization)
    select t.link_csr_filter, t.link_organization
      from xmltable('//tabOrganizations' passing x columns link_csr_filter integer path 'link_csr_filter',
                    link_organization integer path 'link_organization', row_state text path 'row_state') t
     where t.row_state in ('Added', 'Modified')
    on conflict do nothing;
    delete from dbo.csr_filter_budget b
     using xmltable('//tabBudgets' passing x columns link_csr_filter integer path 'link_csr_filter',
                    link_budget integer path 'link_budget', row_state text path 'row_state') t
     where b.link_csr_filter = t.link_csr_filter and b.link_budget = t.link_budget and t.row_state = 'Deleted';
    insert into dbo.csr_filter_budget (link_csr_filter, link_budget)
    select t.link_csr_filter, t.link_budget
      from xmltable('//tabBudgets' passing x columns link_csr_filter integer path 'link_csr_filter',
                    link_budget integer path 'link_budget', row_state text path 'row_state') t
     where t.row_state in ('Added', 'Modified')
    on conflict do nothing;
end;
$$;
