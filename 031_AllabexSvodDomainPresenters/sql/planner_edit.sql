-- What the editor of a task of the planner (132's PlannerEditModel.Build) reads: the task v_timing_link
-- with its periods, users, forms, attributes of the forms and nodes of the tree of budgets, in the
-- order of the model's tables (empty sets for a new task, link < 0). The tables are those of planner.sql.
-- No part names this procedure: it is named here after the editor's job (PostgreSQL; the result sets
-- are returned as cursors).
create schema if not exists dbo;

create or replace function dbo.get_timing(v_timing_link integer default null)
returns setof refcursor
language plpgsql as $$
declare
    c1 refcursor := 'timing';
    c2 refcursor := 'timing_periods';
    c3 refcursor := 'timing_users';
    c4 refcursor := 'timing_forms';
    c5 refcursor := 'timing_forms_attributes';
    c6 refcursor := 'timing_budget_tree';
begin
    open c1 for select t.link_timing, t.name, t.note from dbo.timing t where t.link_timing = v_timing_link;
    return next c1;
    open c2 for select p.link_timing, p.period_type, p.period_number, p.date_begin, p.date_end
                  from dbo.timing_period p where p.link_timing = v_timing_link;
    return next c2;
    open c3 for select u.link_timing, u.link_user from dbo.timing_user u where u.link_timing = v_timing_link;
    return next c3;
    open c4 for select f.link_timing_form, f.link_timing, f.link_form from dbo.timing_form f where f.link_timing = v_timing_link;
    return next c4;
    open c5 for select a.link, a.link_timing_form, a.link_attribute, a.value
                  from dbo.timing_form_attribute a
                  join dbo.timing_form f on f.link_timing_form = a.link_timing_form
                 where f.link_timing = v_timing_link;
    return next c5;
    open c6 for select b.link_timing, b.link_budget, b.link_organization from dbo.timing_budget_tree b where b.link_timing = v_timing_link;
    return next c6;
end;
$$;
