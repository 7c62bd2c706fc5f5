-- The control-sum rules and their groups, as 132's CheckSumsModel reads and writes them (the list of the
-- rules inside a document, CHECK_SUMS_DOCUMENT_INSIDE, or between documents, CHECK_SUMS_BETWEEN_DOCUMENT,
-- of a form). No part names these objects, so they are named after the job (PostgreSQL, the arguments
-- are named v_<name>; result sets are returned as cursors):
--   dbo.check_sum_rule: the rules (kind, form, code, name, text of the rule);
--   dbo.check_sum_group: the groups of rules (kind, form, code, name);
--   dbo.check_sum_group_rule: the rules of each group;
--   dbo.check_sums_get(v_entity_id, v_link_form, v_link_group): the rules (of the group v_link_group, all
--     with null), the groups and the rules of the groups of the kind and the form (all forms with null);
--   dbo.check_sums_save(v_xdata): writes the groups (GROUPS; a new one: link not positive), replaces the
--     list of rules of each group written with that of GROUP_RULES and deletes the groups of DELETED_GROUPS.
create schema if not exists dbo;

create table if not exists dbo.check_sum_rule (
    link_rule serial primary key,
    entity_id varchar(100) not null,
    link_form integer,
    code      varchar(100),
    name      varchar(1000),
    rule      text
);

create table if not exists dbo.check_sum_group (
    link_group serial primary key,
    entity_id  varchar(100) not null,
    link_form  integer,
    code       varchar(100),
    name       varchar(1000)
);

create table if not exists dbo.check_sum_group_rule (
    link_group integer not null references dbo.check_sum_group (link_group) on delete cascade,
    link_rule  integer not null references dbo.check_sum_rule (link_rule) on delete cascade,
    primary key (link_group, link_rule)
);

create or replace function dbo.check_sums_get(v_entity_id text, v_link_form integer default null, v_link_group integer default null)
returns setof refcursor
language plpgsql as $$
declare
    c1 refcursor := 'rules';
    c2 refcursor := 'groups';
    c3 refcursor := 'group_rules';
begin
    open c1 for select r.link_rule, r.link_form, r.code, r.name, r.rule
                  from dbo.check_sum_rule r
                 where r.entity_id = v_entity_id
                   and (v_link_form is null or r.link_form = v_link_form)
                   and (v_link_group is null or exists (select 1 from dbo.check_sum_group_rule g
                                                         where g.link_group = v_link_group and g.link_rule = r.link_rule))
                 order by r.code, r.link_rule;
    return next c1;
    open c2 for select g.link_group, g.link_form, g.code, g.name
                  from dbo.check_sum_group g
                 where g.entity_id = v_entity_id and (v_link_form is null or g.link_form = v_link_form)
                 order by g.code, g.link_group;
    return next c2;
    open c3 for select gr.link_group, gr.link_rule
                  from dbo.check_sum_group_rule gr
                  join dbo.check_sum_group g on g.link_group = gr.link_group
                 where g.entity_id = v_entity_id and (v_link_form is null or g.link_form = v_link_form);
    return next c3;
end;
$$;

create or replace function dbo.check_sums_save(v_xdata text default null, v_entity_id text default null)
returns setof refcursor
language plpgsql as $$
declare
    r xml;
    v_old integer;
    v_link integer;
    c refcursor := 'result';
begin
    create temp table if not exists check_sum_group_map (old_link integer, new_link integer) on commit drop;
    foreach r in array xpath('/*/DELETED_GROUPS', v_xdata::xml) loop
        delete from dbo.check_sum_group where link_group = (xpath('/*/link_group/text()', r))[1]::text::integer;
    end loop;
    foreach r in array xpath('/*/GROUPS', v_xdata::xml) loop
        v_old := (xpath('/*/link_group/text()', r))[1]::text::integer;
        if coalesce(v_old, -1) <= 0 then
            insert into dbo.check_sum_group (entity_id, link_form, code, name)
                values (v_entity_id, (xpath('/*/link_form/text()', r))[1]::text::integer,
                        (xpath('/*/code/text()', r))[1]::text, (xpath('/*/name/text()', r))[1]::text)
                returning link_group into v_link;
        else
            update dbo.check_sum_group
               set code = (xpath('/*/code/text()', r))[1]::text, name = (xpath('/*/name/text()', r))[1]::text
             where link_group = v_old;
            v_link := v_old;
        end if;
        insert into check_sum_group_map values (v_old, v_link);
        delete from dbo.check_sum_group_rule where link_group = v_link;
    end loop;
    foreach r in array xpath('/*/GROUP_RULES', v_xdata::xml) loop
        insert into dbo.check_sum_group_rule (link_group, link_rule)
            select m.new_link, (xpath('/*/link_rule/text()', r))[1]::text::integer
              from check_sum_group_map m
             where m.old_link = (xpath('/*/link_group/text()', r))[1]::text::integer
            on conflict do nothing;
    end loop;
    open c for select 0 as error_id;
    return next c;
end;
$$;

-- dbo.check_sums_change_rules(v_xdata): the new values of rules (RULES rows: link_rule and the columns to
-- change, code, name, rule; a column a row lacks stays as it is), as CheckSumsModel.ChangeRules writes them.
create or replace function dbo.check_sums_change_rules(v_xdata text default null)
returns setof refcursor
language plpgsql as $$
declare
    r xml;
    c refcursor := 'result';
begin
    foreach r in array xpath('/*/RULES', v_xdata::xml) loop
        update dbo.check_sum_rule
           set code = coalesce((xpath('/*/code/text()', r))[1]::text, code),
               name = coalesce((xpath('/*/name/text()', r))[1]::text, name),
               rule = coalesce((xpath('/*/rule/text()', r))[1]::text, rule)
         where link_rule = (xpath('/*/link_rule/text()', r))[1]::text::integer;
    end loop;
    open c for select 0 as error_id;
    return next c;
end;
$$;

-- dbo.check_sum_group_get(v_link_group): the group (its kind, form, code and name), as the spreadsheet
-- editors of a group's rules (CheckSumsExcelEditModel, CheckSumsExcelEditRModel) read its form.
create or replace function dbo.check_sum_group_get(v_link_group integer)
returns setof refcursor
language plpgsql as $$
declare
    c refcursor := 'group';
begin
    open c for select g.link_group, g.entity_id, g.link_form, g.code, g.name
                 from dbo.check_sum_group g
                where g.link_group = v_link_group;
    return next c;
end;
$$;
