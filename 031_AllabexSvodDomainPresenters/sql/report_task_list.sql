-- The report list (132's ReportTaskListModel), as its model calls it; no part names these objects, so
-- they are named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.saved_form: the versions of the reports (report = task of a form for an organization and a
--     period; one version of a task is the active one) with the rights the user has on them;
--   dbo.report_task_list_get: the versions of the reports of the periods v_periods (comma separated
--     "year-period type-period number"; all without it), only the versions of v_links (comma separated)
--     when given, only the forms of the codes v_forms (comma separated) and the organisations and budgets of
--     v_tree (comma separated "organisation:budget", "organisation:" for none) when given.
create schema if not exists dbo;

create table if not exists dbo.saved_form (
    link_saved_form        serial primary key,
    link_task              integer not null,
    link_form              integer not null,
    form_code              varchar(100),
    link_organization      integer,
    link_budget            integer,
    "year"                 integer not null,
    period_type            integer not null default 0,
    period_number          integer not null default 0,
    link_saved_form_status integer not null default 0,
    is_active              boolean not null default true,
    is_read                boolean not null default true,
    is_write               boolean not null default false,
    is_print               boolean not null default true,
    is_check               boolean not null default false,
    is_signed              boolean not null default false
);

drop function if exists dbo.report_task_list_get(text, text);
create or replace function dbo.report_task_list_get(v_periods text default null, v_links text default null, v_forms text default null,
                                                    v_tree text default null)
returns table (link_saved_form integer, link_task integer, link_form integer, form_code varchar, link_organization integer,
               link_budget integer, "year" integer, period_type integer, period_number integer, link_saved_form_status integer,
               is_active boolean, is_read boolean, is_write boolean, is_print boolean, is_check boolean, is_signed boolean)
language sql as $$
    select s.link_saved_form, s.link_task, s.link_form, s.form_code, s.link_organization, s.link_budget, s."year",
           s.period_type, s.period_number, s.link_saved_form_status, s.is_active, s.is_read, s.is_write, s.is_print,
           s.is_check, s.is_signed
      from dbo.saved_form s
     where (v_periods is null
            or (s."year" || '-' || s.period_type || '-' || s.period_number) = any (string_to_array(v_periods, ',')))
       and (v_links is null or s.link_saved_form = any (string_to_array(v_links, ',')::integer[]))
       and (v_forms is null or s.form_code = any (string_to_array(v_forms, ',')))
       and (v_tree is null or (s.link_organization || ':' || coalesce(s.link_budget::text, '')) = any (string_to_array(v_tree, ',')))
     order by s.form_code, s.link_task, s.link_saved_form;
$$;

-- dbo.report_task_list_delete: deletes the versions v_links (comma separated links) of the reports.
create or replace function dbo.report_task_list_delete(v_links text)
returns void
language sql as $$
    delete from dbo.saved_form where link_saved_form = any (string_to_array(v_links, ',')::integer[]);
$$;

-- dbo.report_task_list_restore: makes the versions v_links (comma separated links) the active versions
-- of their reports (the other versions of those reports stop being active).
create or replace function dbo.report_task_list_restore(v_links text)
returns void
language sql as $$
    update dbo.saved_form s
       set is_active = s.link_saved_form = any (string_to_array(v_links, ',')::integer[])
     where s.link_task in (select r.link_task from dbo.saved_form r
                            where r.link_saved_form = any (string_to_array(v_links, ',')::integer[]));
$$;
