-- The automatic notices (132's DomainModels.Abstract.SaveDataProxy.SaveNoticeAutoAsync behind 031's
-- Tasks/NoticeAutoTask): each user of a schedule gets a notice of each report the schedule asks for
-- (a form of the schedule for an organisation of its budget tree and a period of it) whose period has
-- ended and that is not created; a notice is made once. No part names this table and procedure: they
-- are named here after the job. Tables: planner.sql and report_task_list.sql (run them first). PostgreSQL.
create schema if not exists dbo;

create table if not exists dbo.notice (
    link              serial primary key,
    link_user         integer not null,
    link_timing       integer not null,
    link_form         integer not null,
    link_organization integer,
    "year"            integer not null,
    period_type       integer not null,
    period_number     integer not null,
    text              text,
    created           timestamp not null default now()
);

create or replace function dbo.save_notice_auto()
returns table (error text)
language plpgsql as $$
begin
    insert into dbo.notice (link_user, link_timing, link_form, link_organization, "year", period_type, period_number, text)
    select u.link_user, f.link_timing, f.link_form, b.link_organization, extract(year from p.date_begin)::integer,
           coalesce(p.period_type, 0), coalesce(p.period_number, 0), 'Отчет не создан в срок: ' || coalesce(t.name, '')
      from dbo.timing_form f
      join dbo.timing t on t.link_timing = f.link_timing
      join dbo.timing_user u on u.link_timing = f.link_timing
      join dbo.timing_budget_tree b on b.link_timing = f.link_timing
      join dbo.timing_period p on p.link_timing = f.link_timing
     where p.date_begin is not null and p.date_end < current_date
       and not exists (select 1 from dbo.saved_form s
                        where s.link_form = f.link_form and s.link_organization is not distinct from b.link_organization
                          and s."year" = extract(year from p.date_begin)::integer
                          and s.period_type = coalesce(p.period_type, 0) and s.period_number = coalesce(p.period_number, 0))
       and not exists (select 1 from dbo.notice n
                        where n.link_user = u.link_user and n.link_form = f.link_form and n.link_organization is not distinct from b.link_organization
                          and n."year" = extract(year from p.date_begin)::integer
                          and n.period_type = coalesce(p.period_type, 0) and n.period_number = coalesce(p.period_number, 0));
    return;
end;
$$;
