-- The columns a user blocks for himself in a saved form (132's DomainModels.Report.SavedForm.ReportTableModel2
-- .SaveColumnPermissions behind 031's Presenters/Report/SavedForm/ReportTablePresenter2, "column rights").
-- No part names this table and procedure: they are named here after the screen's job. PostgreSQL: the
-- arguments are named v_<name of the caller's parameter>.
create schema if not exists dbo;

create table if not exists dbo.saved_form_column_permission (
    link_saved_form integer not null,
    link_user       integer not null,
    link_col        integer not null,
    deny_mode       varchar(100),
    primary key (link_saved_form, link_user, link_col)
);

-- v_del = 0: the column is blocked for the user; 1: it is not
create or replace function dbo.saved_form_column_permission_save(v_link_saved_form integer, v_link_user integer,
    v_link_col integer, v_del integer, v_deny_mode text)
returns void
language plpgsql as $$
begin
    if v_del = 0 then
        insert into dbo.saved_form_column_permission (link_saved_form, link_user, link_col, deny_mode)
        values (v_link_saved_form, v_link_user, v_link_col, v_deny_mode)
        on conflict (link_saved_form, link_user, link_col) do update set deny_mode = excluded.deny_mode;
    else
        delete from dbo.saved_form_column_permission
         where link_saved_form = v_link_saved_form and link_user = v_link_user and link_col = v_link_col;
    end if;
end;
$$;

-- The columns the user blocked for himself in the saved form (132 LoadDataModel.GetSavedFormMyDeniedColumns).
create or replace function dbo.saved_form_column_permission_get(v_link_saved_form integer, v_link_user integer)
returns table (link_col integer, deny_mode varchar)
language sql as $$
    select p.link_col, p.deny_mode from dbo.saved_form_column_permission p
     where p.link_saved_form = v_link_saved_form and p.link_user = v_link_user;
$$;
