-- The deletion of report forms from their list (132's ReportFormListModel). No part names this procedure,
-- so it is named after the job (PostgreSQL, the arguments are named v_<name>; needs report_forms.sql and
-- report_task_list.sql first):
--   dbo.report_form_delete(v_links, v_force_delete): deletes the forms of v_links (a comma list); a form
--     the saved forms use is kept and given back (link_form, error -101), unless v_force_delete is 1 (then
--     it is deleted with its saved forms).
create schema if not exists dbo;

create or replace function dbo.report_form_delete(v_links text, v_force_delete integer default 0)
returns table (link_form integer, error integer)
language plpgsql as $$
declare
    v_link integer;
begin
    foreach v_link in array string_to_array(v_links, ',')::integer[] loop
        if coalesce(v_force_delete, 0) <> 1 and exists (select 1 from dbo.saved_form s where s.link_form = v_link) then
            link_form := v_link;
            error := -101;
            return next;
        else
            delete from dbo.saved_form s where s.link_form = v_link;
            delete from dbo.report_form f where f.link_form = v_link;
        end if;
    end loop;
end;
$$;
