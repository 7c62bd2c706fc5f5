-- The export of saved reports to a folder by the task scheduler (031's Tasks/P243nTasks.ExportToPath over 132's
-- LoadDataModel2.GetSavedFormsForExport and SaveSavedFormExportProtocol): the protocol of each report's export.
-- A report waits for the export while it is the active version and has no protocol yet. No part names these
-- objects: they are named here after the job. PostgreSQL: the arguments are named v_<name of the caller's parameter>.
create schema if not exists dbo;

create table if not exists dbo.saved_form_export_protocol (
    link_saved_form integer primary key,
    protocol        text,
    export_date     timestamp not null default now()
);

create or replace function dbo.get_saved_forms_for_export()
returns table (link_saved_form integer)
language sql as $$
    select s.link_saved_form
      from dbo.saved_form s
     where s.is_active
       and not exists (select 1 from dbo.saved_form_export_protocol p where p.link_saved_form = s.link_saved_form)
     order by s.link_saved_form;
$$;

create or replace function dbo.save_saved_form_export_protocol(v_link_saved_form integer, v_protocol text)
returns table (link_saved_form integer)
language sql as $$
    insert into dbo.saved_form_export_protocol (link_saved_form, protocol, export_date)
    values (v_link_saved_form, v_protocol, now())
    on conflict (link_saved_form) do update set protocol = excluded.protocol, export_date = excluded.export_date
    returning saved_form_export_protocol.link_saved_form;
$$;

-- The exchange format a saved report's signed file is made in when it is set for that report alone
-- (LoadDataProxy.GetSavedFormSpecialExchangeFormatForEdsAsync, 031's Tasks/UploadLostedTxt): TYPE_FORMAT is the
-- format's number (Allabex.Svod.Utils.Constants.SavedFormExportFormatType); no row: the form's own formats apply.
create table if not exists dbo.saved_form_eds_format (
    link_saved_form integer primary key,
    type_format     smallint not null
);

create or replace function dbo.get_saved_form_special_exchange_format_for_eds(v_link_saved_form integer)
returns table (type_format smallint)
language sql as $$
    select f.type_format from dbo.saved_form_eds_format f where f.link_saved_form = v_link_saved_form;
$$;
