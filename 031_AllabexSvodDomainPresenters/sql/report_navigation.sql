-- The report navigation (132's ReportNavigationModel), as its model calls it; no part names these objects, so
-- they are named after the job (PostgreSQL):
--   dbo.report_group: the groups of report forms (a hierarchy: link_parent is the parent group, null at the top);
--   dbo.report_group_tree_get: all the groups, parents before their children.
create schema if not exists dbo;

create table if not exists dbo.report_group (
    link_group  serial primary key,
    link_parent integer references dbo.report_group (link_group),
    code        varchar(100),
    name        varchar(500)
);

create or replace function dbo.report_group_tree_get()
returns table (link_group integer, link_parent integer, code varchar, name varchar)
language sql as $$
    select g.link_group, g.link_parent, g.code, g.name
      from dbo.report_group g
     order by g.link_parent nulls first, g.code, g.link_group;
$$;
