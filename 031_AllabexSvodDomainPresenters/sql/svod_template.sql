-- The templates of the consolidation (the dictionary DICTIONARY_SVOD_TEMPLATES and its card, 132's
-- SvodTemplateDictionaryEditModel). No part names these objects, so they are named after the job
-- (PostgreSQL, the arguments are named v_<name>):
--   dbo.svod_template: the template (name, its form with its code, name and dates, its budget and
--     organisation with their codes and names);
--   dbo.svod_template_form, dbo.svod_template_budget, dbo.svod_template_user: its related forms, its
--     budgets and organisations, its users;
--   dbo.svod_template_attribute: the values of its form's attributes, one value a line (the row of
--     values it belongs to, the attribute, the value and the text shown);
--   dbo.svod_template_get(v_link_template): five result sets, in that order;
--   dbo.svod_template_save(v_xdata): writes a template (v_xdata: the XML of the data set, tables
--     tabTemplate, tabTemplateForms, tabTemplateBudgets, tabTemplateUsers, tabTemplateAttributes); a
--     template with no stored link (null or not positive) is added; its related forms, budgets, users
--     and values become those of the data set; the template is the record of the templates' list (the
--     generic list DICTIONARY_SVOD_TEMPLATES) of its link; returns its link.
create schema if not exists dbo;

create table if not exists dbo.svod_template (
    link_template     serial primary key,
    name              varchar(500),
    link_form         integer,
    form_code         varchar(100),
    form_name         varchar(1000),
    begin_date        timestamp,
    end_date          timestamp,
    link_budget       integer,
    budget_code       varchar(100),
    budget_name       varchar(1000),
    link_organization integer,
    organization_code varchar(100),
    organization_name varchar(1000)
);

create table if not exists dbo.svod_template_form (
    link_template integer not null references dbo.svod_template on delete cascade,
    form_code     varchar(100) not null
);

create table if not exists dbo.svod_template_budget (
    link_template     integer not null references dbo.svod_template on delete cascade,
    link_budget       integer,
    budget_code       varchar(100),
    budget_name       varchar(1000),
    link_organization integer,
    organization_code varchar(100),
    organization_name varchar(1000)
);

create table if not exists dbo.svod_template_user (
    link_template integer not null references dbo.svod_template on delete cascade,
    link_user     integer not null,
    loginame      varchar(200),
    fio           varchar(500),
    post          varchar(500)
);

create table if not exists dbo.svod_template_attribute (
    link_template  integer not null references dbo.svod_template on delete cascade,
    row_index      integer not null,
    link_attribute integer not null,
    value          text,
    value_text     text
);

create or replace function dbo.svod_template_get(v_link_template integer)
returns setof refcursor
language plpgsql as $$
declare c1 refcursor; c2 refcursor; c3 refcursor; c4 refcursor; c5 refcursor;
begin
    open c1 for select t.link_template, t.name, t.link_form, t.form_code, t.form_name, t.begin_date, t.end_date, t.link_budget,
                       t.budget_code, t.budget_name, t.link_organization, t.organization_code, t.organization_name
                  from dbo.svod_template t where t.link_template = v_link_template;
    return next c1;
    open c2 for select f.link_template, f.form_code from dbo.svod_template_form f
                 where f.link_template = v_link_template order by f.form_code;
    return next c2;
    open c3 for select b.link_template, b.link_budget, b.budget_code, b.budget_name, b.link_organization, b.organization_code,
                       b.organization_name
                  from dbo.svod_template_budget b where b.link_template = v_link_template order by b.budget_code, b.organization_code;
    return next c3;
    open c4 for select u.link_template, u.link_user, u.loginame, u.fio, u.post from dbo.svod_template_user u
                 where u.link_template = v_link_template order by u.loginame;
    return next c4;
    open c5 for select a.row_index, a.link_attribute, a.value, a.value_text from dbo.svod_template_attribute a
                 where a.link_template = v_link_template order by a.row_index, a.link_attribute;
    return next c5;
end $$;

drop function if exists dbo.svod_template_save(text);
create or replace function dbo.svod_template_save(v_xdata text)
returns integer
language plpgsql as $$
declare
    v_doc  xml := xmlparse(document v_xdata);
    v_link integer;
begin
    select x.link_template into v_link
      from xmltable('//tabTemplate' passing v_doc columns link_template integer path 'link_template') x;
    -- the template is also a record of the templates' list (DICTIONARY_SVOD_TEMPLATES: base_dictionary.sql), under the same link
    if v_link is null or v_link <= 0 or not exists (select 1 from dbo.svod_template t where t.link_template = v_link) then
        insert into dbo.base_dictionary_row (entity_id) values ('DICTIONARY_SVOD_TEMPLATES') returning link into v_link;
        insert into dbo.svod_template (link_template) values (v_link);
    end if;
    update dbo.svod_template t
       set name = x.name, link_form = x.link_form, form_code = x.form_code, form_name = x.form_name, begin_date = x.begin_date,
           end_date = x.end_date, link_budget = x.link_budget, budget_code = x.budget_code, budget_name = x.budget_name,
           link_organization = x.link_organization, organization_code = x.organization_code, organization_name = x.organization_name
      from xmltable('//tabTemplate' passing v_doc
                    columns name varchar path 'name', link_form integer path 'link_form', form_code varchar path 'form_code',
                            form_name varchar path 'form_name', begin_date timestamp path 'begin_date', end_date timestamp path 'end_date',
                            link_budget integer path 'link_budget', budget_code varchar path 'budget_code', budget_name varchar path 'budget_name',
                            link_organization integer path 'link_organization', organization_code varchar path 'organization_code',
                            organization_name varchar path 'organization_name') x
     where t.link_template = v_link;
    update dbo.base_dictionary_row r set name = t.name from dbo.svod_template t
     where t.link_template = v_link and r.link = v_link and r.entity_id = 'DICTIONARY_SVOD_TEMPLATES';

    delete from dbo.svod_template_form where link_template = v_link;
    insert into dbo.svod_template_form (link_template, form_code)
    select v_link, x.form_code
      from xmltable('//tabTemplateForms' passing v_doc columns form_code varchar path 'form_code') x
     where x.form_code is not null;

    delete from dbo.svod_template_budget where link_template = v_link;
    insert into dbo.svod_template_budget (link_template, link_budget, budget_code, budget_name, link_organization, organization_code, organization_name)
    select v_link, x.link_budget, x.budget_code, x.budget_name, x.link_organization, x.organization_code, x.organization_name
      from xmltable('//tabTemplateBudgets' passing v_doc
                    columns link_budget integer path 'link_budget', budget_code varchar path 'budget_code', budget_name varchar path 'budget_name',
                            link_organization integer path 'link_organization', organization_code varchar path 'organization_code',
                            organization_name varchar path 'organization_name') x;

    delete from dbo.svod_template_user where link_template = v_link;
    insert into dbo.svod_template_user (link_template, link_user, loginame, fio, post)
    select v_link, x.link_user, x.loginame, x.fio, x.post
      from xmltable('//tabTemplateUsers' passing v_doc
                    columns link_user integer path 'link_user', loginame varchar path 'loginame', fio varchar path 'fio', post varchar path 'post') x;

    delete from dbo.svod_template_attribute where link_template = v_link;
    insert into dbo.svod_template_attribute (link_template, row_index, link_attribute, value, value_text)
    select v_link, x.row_index, x.link_attribute, x.value, x.value_text
      from xmltable('//tabTemplateAttributes' passing v_doc
                    columns row_index integer path 'ROW_INDEX', link_attribute integer path 'LINK_ATTRIBUTE', value text path 'VALUE',
                            value_text text path 'VALUE_TEXT') x;
    return v_link;
end $$;
