-- The signatures of saved forms (dbo.r_eds_sign) and the search for their lost signature files
-- (dbo.rv_eds_sign_lost), as the scheduled jobs FindSignFiles (modes 5, 6) and
-- Svod.CheckFilesOnUploadService (modes 0, 1, 2) call it (PostgreSQL: the arguments are named
-- v_<name of the caller's parameter>; the rows come as a cursor):
--   mode 0: the page of v_step signatures to check on the upload service (link_sign, path: the
--           signature file; those with a path only), from the one after the last page checked (dbo.r_eds_sign_checked);
--   mode 1: that page is checked: the next page (after the last one the next run starts from the first);
--   mode 2: stores the signatures whose file the service lacks (v_xdata: the XML of the data set,
--           table lostedFiles of link_sign, path) in dbo.r_eds_sign_lost;
--   mode 5: the signatures whose signature file is lost, with the year of signing and the path of
--           the text file of the form;
--   mode 6: the signature step gets the paths of the signature files found for it (v_path).
create schema if not exists dbo;

create table if not exists dbo.r_eds_sign (
    link_sign       integer primary key,
    link_saved_form integer not null,
    sign_date       date    not null,
    txt_file_path   text,
    sig_file_path   text
);

create table if not exists dbo.r_eds_sign_checked (
    link_sign integer not null
);

create table if not exists dbo.r_eds_sign_lost (
    link_sign integer primary key,
    path      text
);

drop function if exists dbo.rv_eds_sign_lost(integer, integer, text);
create or replace function dbo.rv_eds_sign_lost(v_mode integer, v_step integer default null, v_path text default null, v_xdata text default null)
returns setof refcursor
language plpgsql as $$
declare
    c      refcursor := 'result';
    v_from integer := coalesce((select k.link_sign from dbo.r_eds_sign_checked k), 0);
begin
    if v_mode = 1 then
        select max(p.link_sign) into v_from
          from (select s.link_sign from dbo.r_eds_sign s
                 where s.sig_file_path <> '' and s.link_sign > v_from order by s.link_sign limit v_step) p;
        delete from dbo.r_eds_sign_checked;
        if exists (select 1 from dbo.r_eds_sign s where s.sig_file_path <> '' and s.link_sign > v_from) then
            insert into dbo.r_eds_sign_checked values (v_from);
        end if;
    end if;
    if v_mode in (0, 1) then
        open c for select s.link_sign, s.sig_file_path as path
                     from dbo.r_eds_sign s
                    where s.sig_file_path <> '' and s.link_sign > v_from
                    order by s.link_sign
                    limit v_step;
        return next c;
    elsif v_mode = 2 then
        insert into dbo.r_eds_sign_lost (link_sign, path)
        select x.link_sign, x.path
          from xmltable('//lostedFiles' passing xmlparse(document v_xdata) columns link_sign integer path 'link_sign', path text path 'path') x
        on conflict (link_sign) do update set path = excluded.path;
    elsif v_mode = 5 then
        open c for select extract(year from s.sign_date)::integer as "year", s.link_saved_form, s.link_sign, s.txt_file_path
                     from dbo.r_eds_sign s
                    where s.sig_file_path is null;
        return next c;
    elsif v_mode = 6 then
        update dbo.r_eds_sign s set sig_file_path = v_path where s.link_sign = v_step;
    end if;
end;
$$;
