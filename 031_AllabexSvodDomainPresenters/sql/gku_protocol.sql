-- The protocols of the export to the system of the state institutions (GKU) that the scheduled job
-- Svod.SendProtocolOfSendingGKU mails (LoadDataProxy.GetProtocolOfSendingGKUAsync ->
-- dbo.get_protocol_of_sending_gku), and the log of the mail of the exchange jobs (Mailer.SaveLogAsync
-- -> dbo.save_mail_log). PostgreSQL: the arguments are named v_<name of the caller's parameter>.
-- Per mode (1: one message without attachments to all the recipients; 2: a message to each
-- organisation with its own records; 3: one message with all the records) the function returns, as
-- cursors: the subject and body of the message (dbo.gku_protocol_template), the recipients
-- (organisations and their addresses, dbo.gku_recipient; in mode 2 only those with records of the
-- date), then for modes 2 and 3 the records exported on the date (today without a date,
-- dbo.gku_export_log) and the headers of their columns (code, name, order).
create schema if not exists dbo;

create table if not exists dbo.gku_protocol_template (
    mode    integer primary key,
    subject text,
    body    text
);

create table if not exists dbo.gku_recipient (
    link_organization integer not null,
    email             varchar(250)
);

create table if not exists dbo.gku_export_log (
    link_organization integer not null,
    organization_code varchar(50),
    form_code         varchar(50),
    export_date       timestamp not null default now(),
    result            text
);

create table if not exists dbo.mail_log (
    log_date    timestamp not null default now(),
    mode        integer,
    email       text,
    subject     text,
    body        text,
    sent_status varchar(20),
    description text,
    issystem    integer
);

create or replace function dbo.get_protocol_of_sending_gku(v_mode integer, v_ondate timestamp default null)
returns setof refcursor
language plpgsql as $$
declare
    template   refcursor := 'gku_template';
    recipients refcursor := 'gku_recipients';
    records    refcursor := 'gku_records';
    headers    refcursor := 'gku_headers';
    on_date    date := coalesce(v_ondate, current_date)::date;
begin
    open template for select t.subject, t.body from dbo.gku_protocol_template t where t.mode = v_mode;
    return next template;
    open recipients for
        select r.link_organization, r.email from dbo.gku_recipient r
         where v_mode <> 2 or exists (select 1 from dbo.gku_export_log l
                                       where l.link_organization = r.link_organization and l.export_date::date = on_date)
         order by r.link_organization;
    return next recipients;
    if v_mode in (2, 3) then
        open records for
            select l.link_organization, l.organization_code, l.form_code, l.export_date, l.result
              from dbo.gku_export_log l where l.export_date::date = on_date
             order by l.organization_code, l.form_code;
        return next records;
        open headers for
            select * from (values ('organization_code', 'Код организации', 1), ('form_code', 'Код формы', 2),
                                  ('export_date', 'Дата выгрузки', 3), ('result', 'Результат', 4)) h (code, name, "order");
        return next headers;
    end if;
end;
$$;

create or replace function dbo.save_mail_log(v_xdata text)
returns void
language sql as $$
    insert into dbo.mail_log (mode, email, subject, body, sent_status, description, issystem)
    select x.mode, x.email, x.subject, x.body, x.sent_status, x.description, x.issystem
      from xmltable('//tabMailLog' passing xmlparse(document v_xdata)
                    columns mode integer path 'mode', email text path 'email', subject text path 'subject', body text path 'body',
                            sent_status text path 'sent_status', description text path 'description', issystem integer path 'issystem') x;
$$;
