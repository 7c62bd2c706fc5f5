-- The tasks of the planner and the schedules of the submission calendar (timings), as the editors
-- ScheduleEditPresenter and PlannerEditPresenter save them through 132's ScheduleEditModel and
-- PlannerEditModel, and the check-sum groups that fill a timing's forms (PlannerEditModel.ReadAutoFillKS).
-- No part names these tables and procedures: they are named here after the editors' jobs.
-- PostgreSQL: the arguments are named v_<name of the caller's parameter>; the functions return
-- their result sets as cursors.
create schema if not exists dbo;

create table if not exists dbo.timing (
    link_timing serial primary key,
    code        varchar(100),
    name        varchar(500),
    note        text
);

-- the list of the tasks of the planner (132's PlannerListModel: the rows by LINK_TIMING with their CODE and
-- NAME); only the tasks of v_links (comma separated) when given
create or replace function dbo.planner_list_get(v_links text default null)
returns table (link_timing integer, code varchar, name varchar, note text)
language sql as $$
    select t.link_timing, t.code, t.name, t.note
      from dbo.timing t
     where v_links is null or t.link_timing = any (string_to_array(v_links, ',')::integer[])
     order by t.code, t.link_timing;
$$;

create table if not exists dbo.timing_period (
    link_timing   integer not null,
    period_type   integer,
    period_number integer,
    date_begin    date,
    date_end      date
);

create table if not exists dbo.timing_user (
    link_timing integer not null,
    link_user   integer not null,
    primary key (link_timing, link_user)
);

create table if not exists dbo.timing_form (
    link_timing_form serial primary key,
    link_timing      integer not null,
    link_form        integer not null
);

create table if not exists dbo.timing_form_attribute (
    link             serial primary key,
    link_timing_form integer not null,
    link_attribute   integer not null,
    value            text
);

create table if not exists dbo.timing_budget_tree (
    link_timing       integer not null,
    link_budget       integer,
    link_organization integer
);

create table if not exists dbo.timing_autofill_ks (
    link_form  integer not null,
    link_group integer not null,
    name       varchar(500),
    primary key (link_form, link_group)
);

create or replace function dbo.get_timing_autofill_ks(v_form_link integer default null)
returns setof refcursor
language plpgsql as $$
declare
    c refcursor := 'autofill_ks';
begin
    open c for select a.link_form, a.link_group, a.name from dbo.timing_autofill_ks a where a.link_form = v_form_link order by a.name;
    return next c;
end;
$$;

-- saves the rows of v_xdata (the XML of the changed tables TIMING, TIMING_PERIODS, TIMING_USERS,
-- TIMING_FORMS, TIMING_FORMS_ATTRIBUTES, TIMING_BUDGET_TREE) of the timing v_timing_link (a new one:
-- negative); the forms' new (negative) links are mapped to those made for their attributes
create or replace function dbo.save_timing(v_timing_link integer default null, v_xdata text default null)
returns setof refcursor
language plpgsql as $$
declare
    r xml;
    v_link integer := v_timing_link;
    v_form integer;
    c refcursor := 'result';
begin
    create temp table if not exists timing_form_map (old_link integer, new_link integer) on commit drop;
    foreach r in array xpath('/*/TIMING', v_xdata::xml) loop
        if v_link < 0 then
            insert into dbo.timing (name, note) values ((xpath('/*/name/text()', r))[1]::text, (xpath('/*/note/text()', r))[1]::text)
                returning link_timing into v_link;
        else
            update dbo.timing set name = coalesce((xpath('/*/name/text()', r))[1]::text, name), note = coalesce((xpath('/*/note/text()', r))[1]::text, note)
             where link_timing = v_link;
        end if;
    end loop;
    foreach r in array xpath('/*/TIMING_PERIODS', v_xdata::xml) loop
        insert into dbo.timing_period (link_timing, period_type, period_number, date_begin, date_end)
            values (v_link, (xpath('/*/period_type/text()', r))[1]::text::integer, (xpath('/*/period_number/text()', r))[1]::text::integer,
                    substr((xpath('/*/date_begin/text()', r))[1]::text, 1, 10)::date, substr((xpath('/*/date_end/text()', r))[1]::text, 1, 10)::date);
    end loop;
    foreach r in array xpath('/*/TIMING_USERS', v_xdata::xml) loop
        insert into dbo.timing_user (link_timing, link_user) values (v_link, (xpath('/*/link_user/text()', r))[1]::text::integer) on conflict do nothing;
    end loop;
    foreach r in array xpath('/*/TIMING_FORMS', v_xdata::xml) loop
        if coalesce((xpath('/*/link_timing_form/text()', r))[1]::text::integer, -1) < 0 then
            insert into dbo.timing_form (link_timing, link_form) values (v_link, (xpath('/*/link_form/text()', r))[1]::text::integer)
                returning link_timing_form into v_form;
            insert into timing_form_map values ((xpath('/*/link_timing_form/text()', r))[1]::text::integer, v_form);
        end if;
    end loop;
    foreach r in array xpath('/*/TIMING_FORMS_ATTRIBUTES', v_xdata::xml) loop
        v_form := (xpath('/*/link_timing_form/text()', r))[1]::text::integer;
        -- a value changed of an attribute of a form saved before is updated; the others are added
        if v_form > 0 and coalesce((xpath('/*/link/text()', r))[1]::text::integer, -1) > 0 then
            update dbo.timing_form_attribute set value = (xpath('/*/value/text()', r))[1]::text
             where link = (xpath('/*/link/text()', r))[1]::text::integer;
            continue;
        end if;
        insert into dbo.timing_form_attribute (link_timing_form, link_attribute, value)
            values (coalesce((select m.new_link from timing_form_map m where m.old_link = v_form), v_form),
                    (xpath('/*/link_attribute/text()', r))[1]::text::integer, (xpath('/*/value/text()', r))[1]::text);
    end loop;
    -- the rows deleted on the screen (<table>_DELETED, 132's PlannerEditModel)
    foreach r in array xpath('/*/TIMING_USERS_DELETED', v_xdata::xml) loop
        delete from dbo.timing_user where link_timing = v_link and link_user = (xpath('/*/link_user/text()', r))[1]::text::integer;
    end loop;
    foreach r in array xpath('/*/TIMING_FORMS_DELETED', v_xdata::xml) loop
        v_form := (xpath('/*/link_timing_form/text()', r))[1]::text::integer;
        delete from dbo.timing_form_attribute where link_timing_form = v_form;
        delete from dbo.timing_form where link_timing = v_link and link_timing_form = v_form;
    end loop;
    foreach r in array xpath('/*/TIMING_PERIODS_DELETED', v_xdata::xml) loop
        delete from dbo.timing_period where link_timing = v_link and period_type is not distinct from (xpath('/*/period_type/text()', r))[1]::text::integer
           and period_number is not distinct from (xpath('/*/period_number/text()', r))[1]::text::integer;
    end loop;
    foreach r in array xpath('/*/TIMING_BUDGET_TREE_DELETED', v_xdata::xml) loop
        delete from dbo.timing_budget_tree where link_timing = v_link and link_budget is not distinct from (xpath('/*/link_budget/text()', r))[1]::text::integer
           and link_organization is not distinct from (xpath('/*/link_organization/text()', r))[1]::text::integer;
    end loop;
    foreach r in array xpath('/*/TIMING_BUDGET_TREE', v_xdata::xml) loop
        insert into dbo.timing_budget_tree (link_timing, link_budget, link_organization)
            values (v_link, (xpath('/*/link_budget/text()', r))[1]::text::integer, (xpath('/*/link_organization/text()', r))[1]::text::integer);
    end loop;
    open c for select 0 as error_id, v_link as link_timing;
    return next c;
end;
$$;
