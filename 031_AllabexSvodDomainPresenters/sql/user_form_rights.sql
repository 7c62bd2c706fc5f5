-- The rights of a user on one table of a form and on its columns (132's UserFormTableRightsModel), read by
-- dbo.get_user_columns_access of user_admin.sql; no part names how they are written, so the writing function
-- is named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.save_user_columns_access(v_user_link, v_xdata): writes the table rights (tables_access rows:
--     link_form, link_table, is_read_only) and the column rights (columns_access rows: link_table,
--     link_column, is_read_only) of the XML of the changed rows, replacing the user's rows of the same
--     table or column.
create schema if not exists dbo;

create or replace function dbo.save_user_columns_access(v_user_link integer, v_xdata text)
returns void
language plpgsql as $$
declare
    v_doc xml := xmlparse(document v_xdata);
begin
    delete from dbo.svod_user_table_access a
     using xmltable('//tables_access' passing v_doc columns link_table integer path 'link_table') x
     where a.link_user = v_user_link and a.link_table = x.link_table;
    insert into dbo.svod_user_table_access (link_user, link_form, link_table, is_read_only)
    select v_user_link, x.link_form, x.link_table, coalesce(x.is_read_only, false)
      from xmltable('//tables_access' passing v_doc columns link_form integer path 'link_form',
                    link_table integer path 'link_table', is_read_only boolean path 'is_read_only') x;

    delete from dbo.svod_user_column_access a
     using xmltable('//columns_access' passing v_doc columns link_table integer path 'link_table', link_column integer path 'link_column') x
     where a.link_user = v_user_link and a.link_table = x.link_table and a.link_column = x.link_column;
    insert into dbo.svod_user_column_access (link_user, link_table, link_column, is_read_only)
    select v_user_link, x.link_table, x.link_column, coalesce(x.is_read_only, false)
      from xmltable('//columns_access' passing v_doc columns link_table integer path 'link_table',
                    link_column integer path 'link_column', is_read_only boolean path 'is_read_only') x;
end;
$$;
