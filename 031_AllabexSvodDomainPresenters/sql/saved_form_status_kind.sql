-- The kind of each status of saved reports (after saved_form_batch_export.sql, which creates dbo.saved_form_status):
-- which status is the one a report can still be edited in, the one it is sent to checking with, the approved one,
-- and the one of deleted reports. Read by the report lists (SavedFormStatusUtils).
alter table dbo.saved_form_status add column if not exists is_edited boolean not null default false;
alter table dbo.saved_form_status add column if not exists is_checking boolean not null default false;
alter table dbo.saved_form_status add column if not exists is_approved boolean not null default false;
alter table dbo.saved_form_status add column if not exists is_deleted boolean not null default false;

create or replace function dbo.get_saved_form_status_kinds()
returns table (link_saved_form_status integer, code varchar, name varchar,
               is_edited boolean, is_checking boolean, is_approved boolean, is_deleted boolean)
language sql as $$
    select s.link_saved_form_status, s.code, s.name, s.is_edited, s.is_checking, s.is_approved, s.is_deleted
      from dbo.saved_form_status s
     order by s.link_saved_form_status;
$$;

-- The standard statuses by their fixed links (132 Allabex.Svod.Utils.Enums.StandardSavedFormStatus, which the report
-- list compares with these links): a report is planned and worked on (edited), sent to checking, then accepted.
insert into dbo.saved_form_status (link_saved_form_status, code, name, is_edited, is_checking, is_approved)
values (1, 'PLAN', 'План', true, false, false),
       (2, 'IN_PROGRESS', 'В работе', true, false, false),
       (3, 'SENDED', 'Отправлен', false, true, false),
       (4, 'ACCEPTED', 'Принят', false, false, true)
on conflict (link_saved_form_status) do nothing;
