-- The signatures of saved forms (dbo.r_eds_sign) and the search for their lost signature files
-- (dbo.rv_eds_sign_lost), as the scheduled job FindSignFiles calls it (PostgreSQL: the arguments
-- are named v_<name of the caller's parameter>):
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

create or replace function dbo.rv_eds_sign_lost(v_mode integer, v_step integer default null, v_path text default null)
returns table ("year" integer, link_saved_form integer, link_sign integer, txt_file_path text)
language plpgsql as $$
#variable_conflict use_column
begin
    if v_mode = 5 then
        return query
            select extract(year from s.sign_date)::integer, s.link_saved_form, s.link_sign, s.txt_file_path
              from dbo.r_eds_sign s
             where s.sig_file_path is null;
    elsif v_mode = 6 then
        update dbo.r_eds_sign s set sig_file_path = v_path where s.link_sign = v_step;
    end if;
end;
$$;
