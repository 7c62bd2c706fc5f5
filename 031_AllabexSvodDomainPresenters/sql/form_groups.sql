-- The forms of the groups of report forms, as 132's LoadDataModel2.GetDictFormGroupsLinks reads them
-- (the tree of the forms of the universal dictionaries and of the report navigation). No part names
-- them, so they are named after the job (PostgreSQL):
--   dbo.report_group_form: the forms of each group (link of the group, link of the form);
--   dbo.get_dict_form_groups_links: all of them.
-- Runs after report_navigation.sql (dbo.report_group) and report_forms.sql (dbo.report_form).
create table if not exists dbo.report_group_form (
    link_group integer not null references dbo.report_group (link_group) on delete cascade,
    link_form  integer not null,
    primary key (link_group, link_form)
);

create or replace function dbo.get_dict_form_groups_links()
returns table (link_group integer, link_form integer)
language sql as $$
    select g.link_group, g.link_form from dbo.report_group_form g order by g.link_group, g.link_form;
$$;
