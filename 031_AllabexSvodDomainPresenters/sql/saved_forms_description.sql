-- The descriptions of saved forms the batch import of reports writes into its status protocol
-- (132's LoadDataModel2.GetSavedFormsDescription); no part names the procedure, so it is named after
-- the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.get_saved_forms_description: the saved forms v_links (comma separated links) with their status,
--     form code, period (as the report list names periods: "year-period type-period number"), budget
--     name and organisation code and short name. No part keeps the values of the attributes of a task,
--     so attribute_label is empty.
-- Runs after report_task_list.sql (dbo.saved_form), budget_tree.sql (dbo.budget), org_rubp.sql and
-- org_egrul.sql (dbo.organization with name_short).
create schema if not exists dbo;

create or replace function dbo.get_saved_forms_description(v_links text)
returns table (link_saved_form integer, link_saved_form_status integer, form_code varchar, attribute_label varchar,
               period_description varchar, budget_name varchar, organization_code varchar, organization_name_short varchar)
language sql as $$
    select s.link_saved_form, s.link_saved_form_status, s.form_code, ''::varchar,
           (s."year" || '-' || s.period_type || '-' || s.period_number)::varchar,
           b.name::varchar, o.code::varchar, o.name_short::varchar
      from dbo.saved_form s
      left join dbo.budget b on b.link_budget = s.link_budget
      left join dbo.organization o on o.link_organization = s.link_organization
     where s.link_saved_form = any (string_to_array(v_links, ',')::integer[])
     order by s.link_saved_form;
$$;
