-- The batch export and import of saved reports (031's Presenters/Report/SavedForm/BatchExportReportsSettingsPresenter,
-- BatchImportReportsSettingsPresenter and Presenters/EOD/SavedForm/SavedFormBatchExportPresenter over 132's
-- LoadDataModel2.GetFormEodFormats and GetDictSavedFormStatuses): the exchange formats of each form and the
-- dictionary of the statuses of saved reports. No part names these tables and procedures: they are named here
-- after the job. PostgreSQL: the arguments are named v_<name of the caller's parameter>.
create schema if not exists dbo;

-- the exchange (EOD) formats a form is exported in: TYPE_FORMAT is the format's number
-- (Allabex.Svod.Utils.Constants.SavedFormExportFormatType / EodFormat), IS_DISABLE 1: not offered
create table if not exists dbo.form_eod_format (
    link_form   integer not null,
    type_format smallint not null,
    name        varchar(200),
    is_disable  smallint not null default 0,
    primary key (link_form, type_format)
);

-- the statuses of saved reports
create table if not exists dbo.saved_form_status (
    link_saved_form_status integer primary key,
    code                   varchar(50),
    name                   varchar(200) not null
);

create or replace function dbo.get_form_eod_formats(v_link_form integer)
returns table (link_form integer, type_format smallint, name varchar, is_disable smallint)
language sql as $$
    select f.link_form, f.type_format, f.name, f.is_disable
      from dbo.form_eod_format f
     where f.link_form = v_link_form
     order by f.type_format;
$$;

create or replace function dbo.get_dict_saved_form_statuses()
returns table (link_saved_form_status integer, code varchar, name varchar)
language sql as $$
    select s.link_saved_form_status, s.code, s.name
      from dbo.saved_form_status s
     order by s.link_saved_form_status;
$$;
