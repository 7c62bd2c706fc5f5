-- The status of a saved report (after report_task_list.sql, which creates dbo.saved_form): the report lists and the batch
-- import set a report's status through it (SaveDataModel.SaveSavedFormStatuses). No part names this procedure: it is
-- named here after its caller.
create schema if not exists dbo;

create or replace function dbo.saved_form_status_save(v_link_saved_form integer, v_link_saved_form_status integer)
returns table (link_saved_form integer, link_saved_form_status integer)
language sql as $$
    update dbo.saved_form s
       set link_saved_form_status = v_link_saved_form_status
     where s.link_saved_form = v_link_saved_form
    returning s.link_saved_form, s.link_saved_form_status;
$$;
