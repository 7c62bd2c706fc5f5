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
-- The columns of the rows are read under both names the data sets give them: lower case as read here, upper case
-- as the screens name them (LINK_RULE, CODE, ...).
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
    g record;
    v_link integer;
    c refcursor := 'result';
begin
    create temp table if not exists check_sum_group_map (old_link integer, new_link integer) on commit drop;
    delete from dbo.check_sum_group
     where link_group in (select x.link_group
                            from xmltable('/*/DELETED_GROUPS' passing xmlparse(document v_xdata) columns link_group integer path 'link_group|LINK_GROUP') x);
    for g in select x.* from xmltable('/*/GROUPS' passing xmlparse(document v_xdata)
                                      columns link_group integer path 'link_group|LINK_GROUP', link_form integer path 'link_form|LINK_FORM',
                                              code text path 'code|CODE', name text path 'name|NAME') x loop
        if coalesce(g.link_group, -1) <= 0 then
            insert into dbo.check_sum_group (entity_id, link_form, code, name)
                values (v_entity_id, g.link_form, g.code, g.name)
                returning link_group into v_link;
        else
            update dbo.check_sum_group set code = g.code, name = g.name where link_group = g.link_group;
            v_link := g.link_group;
        end if;
        insert into check_sum_group_map values (g.link_group, v_link);
        delete from dbo.check_sum_group_rule where link_group = v_link;
    end loop;
    insert into dbo.check_sum_group_rule (link_group, link_rule)
        select m.new_link, x.link_rule
          from xmltable('/*/GROUP_RULES' passing xmlparse(document v_xdata)
                        columns link_group integer path 'link_group|LINK_GROUP', link_rule integer path 'link_rule|LINK_RULE') x
          join check_sum_group_map m on m.old_link = x.link_group
        on conflict do nothing;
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
    c refcursor := 'result';
begin
    update dbo.check_sum_rule r
       set code = coalesce(x.code, r.code), name = coalesce(x.name, r.name), rule = coalesce(x.rule, r.rule)
      from xmltable('/*/RULES' passing xmlparse(document v_xdata)
                    columns link_rule integer path 'link_rule|LINK_RULE', code text path 'code|CODE', name text path 'name|NAME',
                            rule text path 'rule|RULE') x
     where r.link_rule = x.link_rule;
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
