-- The protocol of the scheduled import of reports from Excel files (SystemDictionsTasks, through 132's
-- SaveDataModel.SaveData with the procedure dbo.RV_SAVE_EXCEL_IMPORT_LOG the task names); the table is
-- named after the job (PostgreSQL):
--   dbo.excel_import_log: one line per imported file (the saved form it went to, the file, the protocol);
--   dbo.rv_save_excel_import_log(v_xdata): writes the lines (v_xdata: the XML of the data set, table
--     tabExcelImportLog with LINK_SAVED_FORM, protocol, filename).
create schema if not exists dbo;

create table if not exists dbo.excel_import_log (
    link            serial primary key,
    import_date     timestamp not null default now(),
    link_saved_form integer,
    filename        text,
    protocol        text
);

create or replace function dbo.rv_save_excel_import_log(v_xdata text)
returns void
language sql as $$
    insert into dbo.excel_import_log (link_saved_form, filename, protocol)
    select x.link_saved_form, x.filename, x.protocol
      from xmltable('//tabExcelImportLog' passing xmlparse(document v_xdata)
                    columns link_saved_form integer path 'LINK_SAVED_FORM', filename text path 'filename', protocol text path 'protocol') x;
$$;
