-- The attributes the tasks of a form are given by (132's LoadDataModel2.GetFormTaskAttributes, read by the
-- planner, the route agreement and the regulations dictionary when a form is added); no part names this
-- object, so it is named after the job (PostgreSQL, the argument is named v_<name>). It reads the attributes
-- of each form (dbo.report_form_attribute, report_svod_settings.sql), each row with its own link.
create schema if not exists dbo;

create table if not exists dbo.report_form_attribute (
    link_form      integer not null,
    link_attribute integer not null,
    primary key (link_form, link_attribute)
);

alter table dbo.report_form_attribute add column if not exists link_attribute_form serial;

create or replace function dbo.get_form_task_attributes(v_link_form integer)
returns table (link_attribute_form integer, link_form integer, link_attribute integer)
language sql as $$
    select f.link_attribute_form, f.link_form, f.link_attribute
      from dbo.report_form_attribute f
     where f.link_form = v_link_form
     order by f.link_attribute;
$$;
