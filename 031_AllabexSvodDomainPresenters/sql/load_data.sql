-- What the older loaders of 132 (LoadDataModel, LoadFormDataModel) read where no part names the
-- procedure; named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.get_unidict_list: the universal dictionaries (LINK_DICTION, CODE, NAME);
--   dbo.get_schedule_dictionary: the schedule (task of the planner) v_link_timing (LINK_TIMING, NAME, NOTE);
--   dbo.get_route_agreement_description: the route of agreement v_link_route_agreement;
--   dbo.get_saved_form_description: the saved form (report) v_link_saved_form;
--   dbo.get_attributes_dictionary: the attributes of the forms;
--   dbo.get_forms_tables: the tables of all the forms (dbo.report_form_table, report_svod_settings.sql);
--   dbo.get_reports_in_period: the saved forms of the period of the budgets v_budget_links (comma list);
--   dbo.get_procedure_content: the text of the procedure v_procedure;
--   dbo.get_system_users: the sessions connected to the data base (LOGIN, ...);
--   dbo.kill_user: ends the sessions of the login v_login.
-- Tables: dbo.unidict (unidict.sql), dbo.timing (planner.sql), dbo.route_agreement, dbo.saved_form,
-- dbo.svod_attribute (their scripts).
create schema if not exists dbo;

create or replace function dbo.get_unidict_list()
returns table (link_diction integer, code varchar, name varchar)
language sql as $$
    select u.link_diction, u.code, u.name from dbo.unidict u order by u.code;
$$;

create or replace function dbo.get_schedule_dictionary(v_link_timing integer)
returns table (link_timing integer, name varchar, note text)
language sql as $$
    select t.link_timing, t.name, t.note from dbo.timing t where t.link_timing = v_link_timing;
$$;

create or replace function dbo.get_route_agreement_description(v_link_route_agreement integer)
returns setof dbo.route_agreement
language sql as $$
    select r.* from dbo.route_agreement r where r.link_route_agreement = v_link_route_agreement;
$$;

create or replace function dbo.get_saved_form_description(v_link_saved_form integer)
returns setof dbo.saved_form
language sql as $$
    select s.* from dbo.saved_form s where s.link_saved_form = v_link_saved_form;
$$;

create or replace function dbo.get_attributes_dictionary()
returns setof dbo.svod_attribute
language sql as $$
    select a.* from dbo.svod_attribute a order by a.code, a.link_attribute;
$$;

create or replace function dbo.get_forms_tables()
returns table (link_table integer, link_form integer, code varchar, name varchar)
language sql as $$
    select t.link_table, t.link_form, t.code, t.name from dbo.report_form_table t order by t.link_form, t.code, t.link_table;
$$;

create or replace function dbo.get_reports_in_period(v_year integer, v_period_type integer default null,
    v_period_number integer default null, v_budget_links text default null)
returns setof dbo.saved_form
language sql as $$
    select s.* from dbo.saved_form s
     where s."year" = v_year
       and (v_period_type is null or s.period_type = v_period_type)
       and (v_period_number is null or s.period_number = v_period_number)
       and (v_budget_links is null or s.link_budget = any (string_to_array(v_budget_links, ',')::integer[]))
     order by s.link_form, s.link_saved_form;
$$;

create or replace function dbo.get_procedure_content(v_procedure text)
returns text
language sql as $$
    select pg_get_functiondef(p.oid) from pg_proc p where p.oid = to_regproc(v_procedure);
$$;

create or replace function dbo.get_system_users()
returns table (pid integer, login name, application_name text, client_addr text, backend_start timestamptz, state text)
language sql as $$
    select a.pid, a.usename, a.application_name, a.client_addr::text, a.backend_start, a.state
      from pg_stat_activity a
     where a.datname = current_database() and a.usename is not null
     order by a.usename, a.backend_start;
$$;

drop function if exists dbo.kill_user(text);
create or replace function dbo.kill_user(v_login text)
returns integer
language sql as $$
    select count(*)::integer from pg_stat_activity a
     where a.datname = current_database() and a.usename = v_login and a.pid <> pg_backend_pid()
       and pg_terminate_backend(a.pid);
$$;
