-- The report statistics (132's ReportStatisticsModel), as its model calls them; no part names these
-- objects, so they are named after the job (PostgreSQL, the arguments are named v_<name>; the tables
-- dbo.saved_form and dbo.saved_form_status ship in report_task_list.sql and saved_form_batch_export.sql):
--   dbo.report_statistics_statuses: the active reports of the period (all periods when a part is not
--     given) and of the forms v_form_links (comma separated; all without it), counted by status;
--   dbo.report_statistics_done: the versions of the reports of the period and forms whose status is one
--     of v_status_links (comma separated; all without it), counted by form code.
create schema if not exists dbo;

create or replace function dbo.report_statistics_statuses(v_year integer default null, v_period_type integer default null,
    v_period_number integer default null, v_form_links text default null, v_status_links text default null)
returns table ("Статус" varchar, "Количество" integer)
language sql as $$
    select coalesce(st.name, s.link_saved_form_status::varchar), count(*)::integer
      from dbo.saved_form s
      left join dbo.saved_form_status st on st.link_saved_form_status = s.link_saved_form_status
     where s.is_active
       and (v_year is null or s."year" = v_year)
       and (v_period_type is null or s.period_type = v_period_type)
       and (v_period_number is null or s.period_number = v_period_number)
       and (v_form_links is null or s.link_form = any (string_to_array(v_form_links, ',')::integer[]))
     group by s.link_saved_form_status, st.name
     order by s.link_saved_form_status;
$$;

create or replace function dbo.report_statistics_done(v_year integer default null, v_period_type integer default null,
    v_period_number integer default null, v_form_links text default null, v_status_links text default null)
returns table ("CODE" varchar, "Количество" integer)
language sql as $$
    select s.form_code, count(*)::integer
      from dbo.saved_form s
     where (v_year is null or s."year" = v_year)
       and (v_period_type is null or s.period_type = v_period_type)
       and (v_period_number is null or s.period_number = v_period_number)
       and (v_form_links is null or s.link_form = any (string_to_array(v_form_links, ',')::integer[]))
       and (v_status_links is null or s.link_saved_form_status = any (string_to_array(v_status_links, ',')::integer[]))
     group by s.form_code
     order by s.form_code;
$$;
