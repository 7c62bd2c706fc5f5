-- The journals of what the exports to the outside systems sent (mode 1: GKU, 2: KSP, 4: AM) that the
-- scheduled jobs Svod.ExportTo{GKU,KSP,AM}.Jurnal mail (SavedFormExportKSP.SendMailJurnalAsync ->
-- dbo.get_export_journal; PostgreSQL: the arguments are named v_<name of the caller's parameter>).
-- The function returns, as cursors: the template of the message of the mode (subject, body and the
-- recipients' addresses, dbo.export_journal_template), the records of the mode exported between the
-- dates (the current day without dates, dbo.export_journal) and the headers of their columns (code,
-- name, order). The messages are logged by dbo.save_mail_log (gku_protocol.sql).
create schema if not exists dbo;

create table if not exists dbo.export_journal_template (
    mode    integer primary key,
    subject text,
    body    text,
    emails  text
);

create table if not exists dbo.export_journal (
    mode              integer not null,
    export_date       timestamp not null default now(),
    organization_code varchar(50),
    form_code         varchar(50),
    file_name         varchar(500),
    result            text
);

create or replace function dbo.get_export_journal(v_mode integer, v_begindate timestamp default null, v_enddate timestamp default null)
returns setof refcursor
language plpgsql as $$
declare
    template refcursor := 'journal_template';
    records  refcursor := 'journal_records';
    headers  refcursor := 'journal_headers';
begin
    open template for select t.subject, t.body, t.emails from dbo.export_journal_template t where t.mode = v_mode;
    return next template;
    open records for
        select j.export_date, j.organization_code, j.form_code, j.file_name, j.result
          from dbo.export_journal j
         where j.mode = v_mode
           and j.export_date >= coalesce(v_begindate, current_date)
           and j.export_date < coalesce(v_enddate, current_date + 1)
         order by j.export_date;
    return next records;
    open headers for
        select * from (values ('export_date', 'Дата передачи', 1), ('organization_code', 'Код организации', 2),
                              ('form_code', 'Код формы', 3), ('file_name', 'Файл', 4), ('result', 'Результат', 5)) h (code, name, "order");
    return next headers;
end;
$$;
