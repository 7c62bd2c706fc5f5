-- The batch export and import of saved reports (031's Presenters/Report/SavedForm/BatchExportReportsSettingsPresenter,
-- BatchImportReportsSettingsPresenter and Presenters/EOD/SavedForm/SavedFormBatchExportPresenter over 132's
-- LoadDataModel2.GetFormEodFormats and GetDictSavedFormStatuses): the exchange formats of each form and the
-- dictionary of the statuses of saved reports. No part names these tables and procedures: they are named here
-- after the job. PostgreSQL: the arguments are named v_<name of the caller's parameter>.
create schema if not exists dbo;

-- the exchange (EOD) formats a form is exported in: TYPE_FORMAT is the format's number
-- (Allabex.Svod.Utils.Constants.SavedFormExportFormatType / EodFormat), IS_DISABLE 1: not offered; the batch export's
-- settings list each format with the description of its record (link, code, date, engine and object types, export, note)
create table if not exists dbo.form_eod_format (
    link_form   integer not null,
    type_format smallint not null,
    name        varchar(200),
    is_disable  smallint not null default 0,
    primary key (link_form, type_format)
);
alter table dbo.form_eod_format add column if not exists link_exchange_format integer;
alter table dbo.form_eod_format add column if not exists code varchar(100);
alter table dbo.form_eod_format add column if not exists begin_date timestamp;
alter table dbo.form_eod_format add column if not exists type_engine smallint;
alter table dbo.form_eod_format add column if not exists type_object smallint;
alter table dbo.form_eod_format add column if not exists is_export boolean not null default true;
alter table dbo.form_eod_format add column if not exists note varchar(1000);

-- the statuses of saved reports
create table if not exists dbo.saved_form_status (
    link_saved_form_status integer primary key,
    code                   varchar(50),
    name                   varchar(200) not null
);

drop function if exists dbo.get_form_eod_formats(integer);
create function dbo.get_form_eod_formats(v_link_form integer)
returns table (link_form integer, type_format smallint, name varchar, is_disable smallint, link_exchange_format integer, code varchar,
               begin_date timestamp, type_engine smallint, type_object smallint, is_export boolean, note varchar)
language sql as $$
    select f.link_form, f.type_format, f.name, f.is_disable, f.link_exchange_format, f.code, f.begin_date, f.type_engine,
           f.type_object, f.is_export, f.note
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

-- The names of the files of saved reports in a batch export (SavedFormBatchExportPresenter over 132's
-- LoadDataModel2.GetSavedFormsBatchExportNames): TXT the export file's name, XLS the print file's name.
create table if not exists dbo.saved_form_batch_export_name (
    link_saved_form integer primary key,
    txt             varchar(260),
    xls             varchar(260)
);

create or replace function dbo.get_saved_forms_batch_export_names(v_links text)
returns table (link_saved_form integer, txt varchar, xls varchar)
language sql as $$
    select n.link_saved_form, n.txt, n.xls
      from dbo.saved_form_batch_export_name n
     where n.link_saved_form = any (string_to_array(v_links, ',')::integer[]);
$$;

-- The signed files of saved reports (LoadDataModel2.GetSavedFormsEdsInfo): one row per signature;
-- eds_type 1: the text file is signed, 2: the pdf file, 3: both; *_path: the files in the file store,
-- *_sign: the signature's text when it is kept in the row.
create table if not exists dbo.saved_form_eds (
    link_saved_form_eds serial primary key,
    link_saved_form     integer not null,
    eds_type            smallint not null,
    file_name_pdf       varchar(260),
    file_name_txt       varchar(260),
    pdf_file_path       varchar(1000),
    txt_file_path       varchar(1000),
    pdf_file_sign_path  varchar(1000),
    txt_file_sign_path  varchar(1000),
    pdf_file_sign       text,
    txt_file_sign       text
);

create or replace function dbo.get_saved_forms_eds_info(v_links text)
returns table (link_saved_form integer, eds_type smallint, file_name_pdf varchar, file_name_txt varchar,
               pdf_file_path varchar, txt_file_path varchar, pdf_file_sign_path varchar, txt_file_sign_path varchar,
               pdf_file_sign text, txt_file_sign text)
language sql as $$
    select e.link_saved_form, e.eds_type, e.file_name_pdf, e.file_name_txt, e.pdf_file_path, e.txt_file_path,
           e.pdf_file_sign_path, e.txt_file_sign_path, e.pdf_file_sign, e.txt_file_sign
      from dbo.saved_form_eds e
     where e.link_saved_form = any (string_to_array(v_links, ',')::integer[])
     order by e.link_saved_form, e.link_saved_form_eds;
$$;

-- The print templates of a form (SavedFormBatchExportModel.LoadPrintTemplates / GetTemplate):
-- link_print_form the template's number, template_name the name the print reads it by.
create table if not exists dbo.form_print_template (
    link_form       integer not null,
    link_print_form integer not null,
    name            varchar(200),
    template_name   varchar(260) not null,
    primary key (link_form, link_print_form)
);

create or replace function dbo.get_form_print_templates(v_link_form integer)
returns table (link_form integer, link_print_form integer, name varchar, template_name varchar)
language sql as $$
    select t.link_form, t.link_print_form, t.name, t.template_name
      from dbo.form_print_template t
     where t.link_form = v_link_form
     order by t.link_print_form;
$$;

-- The rights on the task of a saved report (SavedFormBatchExportModel.GetTaskRow): read, print (dbo.saved_form of
-- report_task_list.sql, run first) and export (the column is_export added here).
alter table dbo.saved_form add column if not exists is_export boolean not null default true;

create or replace function dbo.get_saved_form_task_rights(v_link_saved_form integer)
returns table (link_saved_form integer, link_task integer, is_read boolean, is_print boolean, is_export boolean)
language sql as $$
    select s.link_saved_form, s.link_task, s.is_read, s.is_print, s.is_export
      from dbo.saved_form s
     where s.link_saved_form = v_link_saved_form;
$$;
