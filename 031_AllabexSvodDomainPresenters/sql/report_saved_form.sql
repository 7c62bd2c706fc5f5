-- The report screen of a saved form (132's DomainModels.Report.SavedForm.ReportModel2 behind 031's
-- Presenters/Report/SavedForm/ReportPresenter2): the users the task of a report is sent to and the
-- note of a saved form. No part names these tables and procedures: they are named here after the
-- screen's job. PostgreSQL: the arguments are named v_<name of the caller's parameter>.
create schema if not exists dbo;

create table if not exists dbo.report_task_user (
    link_task                          integer not null,
    link_user                          integer not null,
    login                              varchar(100),
    remind_on_saved_form_status_change boolean not null default false,
    remind_on_task_edit                boolean not null default false,
    primary key (link_task, link_user)
);

create table if not exists dbo.saved_form_note (
    link_saved_form integer primary key,
    note            text
);

-- the users of the task
create or replace function dbo.report_task_users_get(v_link_task integer)
returns table (link_task integer, link_user integer, login varchar, remind_on_saved_form_status_change boolean,
               remind_on_task_edit boolean)
language sql as $$
    select u.link_task, u.link_user, u.login, u.remind_on_saved_form_status_change, u.remind_on_task_edit
      from dbo.report_task_user u
     where u.link_task = v_link_task
     order by u.login, u.link_user;
$$;

-- writes the note of the saved form (an empty note removes it)
create or replace function dbo.saved_form_note_save(v_link_saved_form integer, v_note varchar)
returns void
language plpgsql as $$
begin
    if v_note is null or v_note = '' then
        delete from dbo.saved_form_note where link_saved_form = v_link_saved_form;
    else
        insert into dbo.saved_form_note (link_saved_form, note) values (v_link_saved_form, v_note)
        on conflict (link_saved_form) do update set note = excluded.note;
    end if;
end;
$$;
