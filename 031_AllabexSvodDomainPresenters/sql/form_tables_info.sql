-- The tables of a form, which the column settings of a source of the document exchange open with
-- (EODSourcesDictionaryPresenter, OPEN_COLUMNS_SETTINGS); the function's name is the code's, its result ours
-- (PostgreSQL; the argument vFormCode of the code is v_vformcode, as the database client prefixes it):
--   dbo.raa_get_saved_form_tables_info(v_vformcode): the tables (link_table, code, name) of the forms of the code.
-- Runs after report_forms.sql (dbo.report_form) and report_svod_settings.sql (dbo.report_form_table).
create or replace function dbo.raa_get_saved_form_tables_info(v_vformcode text)
returns table (link_table integer, code varchar, name varchar)
language sql as $$
    select t.link_table, t.code, t.name
      from dbo.report_form_table t
      join dbo.report_form f on f.link_form = t.link_form
     where f.form_code = v_vformcode
     order by t.code, t.link_table;
$$;
