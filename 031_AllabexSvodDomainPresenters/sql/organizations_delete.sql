-- The deletion of organisations from the dictionary of organisations (132's
-- OrganizationsDictionaryModel.SaveAsync). No part names it, so it is named after the job
-- (PostgreSQL, the arguments are named v_<name>):
--   dbo.organizations_delete(v_links, v_force_delete): deletes the organisations of v_links (comma
--     separated); one that reports use (dbo.saved_form) stays unless v_force_delete = 1 and is
--     answered with a row (error -102, link_error = its link).
-- Runs after org_rubp.sql (dbo.organization) and report_task_list.sql (dbo.saved_form).
create or replace function dbo.organizations_delete(v_links text, v_force_delete integer)
returns table (error integer, link_error integer)
language plpgsql as $$
begin
    return query
        select -102, o.link_organization
          from dbo.organization o
         where o.link_organization = any (string_to_array(v_links, ',')::integer[])
           and coalesce(v_force_delete, 0) = 0
           and exists (select 1 from dbo.saved_form s where s.link_organization = o.link_organization);
    delete from dbo.organization o
     where o.link_organization = any (string_to_array(v_links, ',')::integer[])
       and (coalesce(v_force_delete, 0) = 1
            or not exists (select 1 from dbo.saved_form s where s.link_organization = o.link_organization));
end;
$$;
