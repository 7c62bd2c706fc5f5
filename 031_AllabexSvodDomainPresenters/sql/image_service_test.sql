-- The monitoring of the documents service by the scheduled job ImageListMonitor (PostgreSQL: the
-- arguments are named v_<name of the caller's parameter>):
--   dbo.ro_mail_send: queues a message (v_cemail: the addresses, v_csubject, v_cbody) in
--     dbo.mail_send_queue for the mail server of the database to send;
--   dbo.rv_save_image_service_test: writes the measurements of a run (v_xdata: the XML of the data
--     set, table tabImageServiceTest) into dbo.image_service_test.
create schema if not exists dbo;

create table if not exists dbo.image_service_test (
    test_date     timestamp not null default now(),
    admin         varchar(500),
    upload_time   numeric,
    download_time numeric,
    size          integer,
    filename      text,
    ip            varchar(50),
    trace         text
);

create table if not exists dbo.mail_send_queue (
    queue_date timestamp not null default now(),
    email      text,
    subject    text,
    body       text
);

create or replace function dbo.ro_mail_send(v_cemail text, v_csubject text, v_cbody text)
returns void
language sql as $$
    insert into dbo.mail_send_queue (email, subject, body) values (v_cemail, v_csubject, v_cbody);
$$;

create or replace function dbo.rv_save_image_service_test(v_xdata text)
returns void
language sql as $$
    insert into dbo.image_service_test (admin, upload_time, download_time, size, filename, ip, trace)
    select x.admin, x.upload_time, x.download_time, x.size, x.filename, x.ip, x.trace
      from xmltable('//tabImageServiceTest' passing xmlparse(document v_xdata)
                    columns admin text path 'ADMIN', upload_time numeric path 'UPLOAD_TIME', download_time numeric path 'DOWNLOAD_TIME',
                            size integer path 'SIZE', filename text path 'FILENAME', ip text path 'IP', trace text path 'TRACE') x;
$$;
