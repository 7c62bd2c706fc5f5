-- The link of a saved form (report) to its cards in the electronic archive, as the task that registers
-- a document uploaded to the archive writes it (EArchiveTasks.OnSvodDocumentUploadToArchiveCompleted,
-- through 132's SaveDataModel2.SaveEArchiveDocument); the report list reads it as
-- R_SAVED_FORM_EARCHIVE_LINK. No part names the columns or the procedure, so they are named after the job
-- (PostgreSQL, the arguments are named v_<name>):
--   dbo.saved_form.earchive_link / earchive_is_fail: the link and whether the send failed;
--   dbo.saved_form_earchive_save: writes them for the saved form v_link_saved_form (v_is_fail: 0 or 1).
-- Runs after report_task_list.sql (dbo.saved_form).
alter table dbo.saved_form add column if not exists earchive_link    text;
alter table dbo.saved_form add column if not exists earchive_is_fail boolean not null default false;

create or replace function dbo.saved_form_earchive_save(v_link_saved_form integer, v_is_fail integer, v_earchive_link text)
returns void
language sql as $$
    update dbo.saved_form
       set earchive_link = v_earchive_link, earchive_is_fail = v_is_fail <> 0
     where link_saved_form = v_link_saved_form;
$$;
