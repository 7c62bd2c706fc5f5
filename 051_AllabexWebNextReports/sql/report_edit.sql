-- Server side of the report editing (Allabex.Reports.DomainObjects.Adapters.ReportEditAdapter): the filled
-- feedback reports saved for a document, their cells kept as JSON (sheet name -> rows -> cells' text).
-- Our schema: no file shows the original's. The input settings of a document's multi-edit mode
-- (SHABLON_FILE: the file type taken) are its common object settings, dbo.sys_obj_settings of reports.sql.
create schema if not exists dbo;

create table dbo.report_edit_data (
    link          serial primary key,
    document_code varchar(100) not null,
    report_name   varchar(250) not null,
    data          text not null,
    saved         timestamp not null default now()
);
