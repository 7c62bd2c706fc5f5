-- The description of a report's task, as 132's LoadDataModel2.GetTaskDescription reads it. No part names
-- it, so it is named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.get_task_description(v_link_task): one row of the task (its form, organisation, budget, period)
--     with the link of its active version (link_saved_form); no row when the task has no version.
-- Runs after report_task_list.sql (dbo.saved_form).
create or replace function dbo.get_task_description(v_link_task integer)
returns table (link_task integer, link_form integer, form_code varchar, link_organization integer, link_budget integer,
               "year" integer, period_type integer, period_number integer, link_saved_form integer)
language sql as $$
    select s.link_task, s.link_form, s.form_code, s.link_organization, s.link_budget, s."year", s.period_type, s.period_number,
           s.link_saved_form
      from dbo.saved_form s
     where s.link_task = v_link_task
     order by s.is_active desc, s.link_saved_form desc
     limit 1;
$$;
