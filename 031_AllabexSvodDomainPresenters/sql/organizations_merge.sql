-- The merging of organisations of the dictionary of organisations, as 132's
-- LoadDataModel2.GetOrganizationsMergeProtocol calls it. No part names it, so it is named after the job
-- (PostgreSQL, the arguments are named v_<name>):
--   dbo.organizations_merge(v_link_budget_to, v_link_organization_to, v_links, v_del): moves the reports
--     (dbo.saved_form) of the organisations v_links (comma separated) to the organisation
--     v_link_organization_to of the budget v_link_budget_to; deletes those organisations when v_del = 1;
--     one row per organisation: its code, its name and the number of reports moved.
-- Runs after org_rubp.sql (dbo.organization) and report_task_list.sql (dbo.saved_form).
create or replace function dbo.organizations_merge(v_link_budget_to integer, v_link_organization_to integer, v_links text, v_del integer)
returns table (link_organization integer, code varchar, name varchar, moved integer)
language plpgsql as $$
declare
    v_org record;
    v_moved integer;
begin
    for v_org in select o.link_organization, o.code, o.name from dbo.organization o
                  where o.link_organization = any (string_to_array(v_links, ',')::integer[])
                    and o.link_organization <> v_link_organization_to
                  order by o.code
    loop
        update dbo.saved_form s set link_organization = v_link_organization_to, link_budget = v_link_budget_to
         where s.link_organization = v_org.link_organization;
        get diagnostics v_moved = row_count;
        if coalesce(v_del, 0) = 1 then
            delete from dbo.organization o where o.link_organization = v_org.link_organization;
        end if;
        link_organization := v_org.link_organization; code := v_org.code; name := v_org.name; moved := v_moved;
        return next;
    end loop;
end;
$$;
