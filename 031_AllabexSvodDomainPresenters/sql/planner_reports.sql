-- The creation of the reports the schedule asks for (132's DomainModels.Planner.NotCreatedReportsShowModel
-- behind 031's Presenters/Planner/NotCreatedReportsShowPresenter): each form of a schedule (timing_form)
-- for each organisation of its budget tree and each of its periods gets its report (dbo.saved_form)
-- when it has none yet. No part names this procedure: it is named here after the screen's job.
-- Tables: planner.sql and report_task_list.sql (run them first). PostgreSQL: the links (link_timing_form,
-- comma separated; all when empty) come as text; returns the protocol (form, organisation, year, period).
create schema if not exists dbo;

create or replace function dbo.create_reports_by_schedule(v_links text default null)
returns table (link_form integer, link_organization integer, "year" integer, period_number integer)
language sql as $$
    insert into dbo.saved_form (link_task, link_form, link_organization, link_budget, "year", period_type, period_number)
    select f.link_timing_form, f.link_form, b.link_organization, b.link_budget, extract(year from p.date_begin)::integer,
           coalesce(p.period_type, 0), coalesce(p.period_number, 0)
      from dbo.timing_form f
      join dbo.timing_budget_tree b on b.link_timing = f.link_timing
      join dbo.timing_period p on p.link_timing = f.link_timing
     where (nullif(v_links, '') is null or f.link_timing_form = any (string_to_array(v_links, ',')::integer[]))
       and p.date_begin is not null
       and not exists (select 1 from dbo.saved_form s
                        where s.link_form = f.link_form and s.link_organization is not distinct from b.link_organization
                          and s."year" = extract(year from p.date_begin)::integer
                          and s.period_type = coalesce(p.period_type, 0) and s.period_number = coalesce(p.period_number, 0))
    returning saved_form.link_form, saved_form.link_organization, saved_form."year", saved_form.period_number;
$$;
