-- The user screen of the users' administration (132's DomainModels.Admin.UserModel behind 031's
-- Presenters/Admin/UserPresenter): the users, groups and templates (dbo.svod_user, user_type as
-- Allabex.Svod.Utils.Enums.UserTypes: 0 user, 1 administrator, 2 group, ...), the groups a user is
-- in, the members of a group, signature levels, pending edit requests, the rights the user is
-- given (forms by budget and organisation, tables and columns, organisations and budgets,
-- statuses, dictionaries, BPMS divisions) and the user's files. No part names these tables and
-- procedures: they are named here after the screen's jobs. PostgreSQL: the arguments are named
-- v_<name of the caller's parameter>; the functions return their result sets as cursors.
create schema if not exists dbo;

create table if not exists dbo.svod_user (
    link       serial primary key,
    login      varchar(100) not null,
    name       varchar(500),
    uid        integer,
    user_type  integer not null default 0,
    is_deleted boolean not null default false,
    link_log   integer
);

create table if not exists dbo.svod_user_group (
    link_user  integer not null,
    link_group integer not null,
    primary key (link_user, link_group)
);

create table if not exists dbo.svod_user_eds_level (
    link_user         integer not null,
    link_level        integer not null,
    link_organization integer
);

create table if not exists dbo.svod_user_edit_request (
    link_request serial primary key,
    link_user    integer not null,
    state        integer not null default 0,
    note         text
);

create table if not exists dbo.svod_user_form_access (
    link_user         integer not null,
    link_budget       integer not null,
    link_organization integer not null,
    link_form         integer not null,
    is_permit         boolean not null default true,
    primary key (link_user, link_budget, link_organization, link_form)
);

create table if not exists dbo.svod_user_table_access (
    link_user    integer not null,
    link_form    integer not null,
    link_table   integer not null,
    is_read_only boolean not null default false
);

create table if not exists dbo.svod_user_column_access (
    link_user    integer not null,
    link_table   integer not null,
    link_column  integer not null,
    is_read_only boolean not null default false
);

create table if not exists dbo.svod_user_org_access (
    link_user         integer not null,
    link_budget       integer,
    link_organization integer,
    date_begin        date,
    date_end          date,
    with_history      boolean not null default false
);

-- the statuses, dictionaries and BPMS divisions the user may change (kind: 'STATUS', 'DICTION', 'BPMS_DIVISION')
create table if not exists dbo.svod_user_object_access (
    link_user   integer not null,
    kind        varchar(20) not null,
    link_object integer not null,
    is_permit   boolean not null default true,
    primary key (link_user, kind, link_object)
);

create table if not exists dbo.svod_user_file (
    link_file serial primary key,
    link_user integer not null,
    file_name varchar(500),
    content   bytea
);

-- the user (with its groups, the members of a group, its signature levels, by organisation too, and
-- the pending edit request of v_request_link)
create or replace function dbo.get_user(v_user_link integer default null, v_request_link integer default null)
returns setof refcursor
language plpgsql as $$
declare
    c_user     refcursor := 'user';
    c_groups   refcursor := 'user_groups';
    c_members  refcursor := 'role_structure';
    c_levels   refcursor := 'eds_levels';
    c_levels_o refcursor := 'eds_levels_for_user';
    c_request  refcursor := 'r_edit_request';
begin
    open c_user for select u.link, u.login, u.name, u.uid, u.user_type, u.is_deleted, u.link_log from dbo.svod_user u where u.link = v_user_link;
    return next c_user;
    open c_groups for select g.link_user, g.link_group, u.name from dbo.svod_user_group g join dbo.svod_user u on u.link = g.link_group where g.link_user = v_user_link;
    return next c_groups;
    open c_members for select g.link_group as link_owner, g.link_user, u.login, u.name, u.user_type::smallint as type, u.login as "user", null::text as note,
                              true as is_member, u.name as fio
                         from dbo.svod_user_group g join dbo.svod_user u on u.link = g.link_user where g.link_group = v_user_link;
    return next c_members;
    open c_levels for select distinct l.link_user, l.link_level from dbo.svod_user_eds_level l where l.link_user = v_user_link;
    return next c_levels;
    open c_levels_o for select l.link_user, l.link_level, l.link_organization from dbo.svod_user_eds_level l where l.link_user = v_user_link and l.link_organization is not null;
    return next c_levels_o;
    open c_request for select r.link_request, r.link_user, r.state, r.note from dbo.svod_user_edit_request r where r.link_request = v_request_link and r.state = 0;
    return next c_request;
end;
$$;

create or replace function dbo.get_user_form_access(v_user_link integer default null, v_budget_link integer default null, v_organization_link integer default null)
returns setof refcursor
language plpgsql as $$
declare
    c refcursor := 'form_access';
begin
    open c for
        select a.link_user, a.link_budget, a.link_organization, a.link_form, a.is_permit
          from dbo.svod_user_form_access a
         where a.link_user = v_user_link
           and (v_budget_link is null or a.link_budget = v_budget_link)
           and (v_organization_link is null or a.link_organization = v_organization_link);
    return next c;
end;
$$;

create or replace function dbo.get_user_columns_access(v_user_link integer default null)
returns setof refcursor
language plpgsql as $$
declare
    c_tables  refcursor := 'tables_access';
    c_columns refcursor := 'columns_access';
begin
    open c_tables for select t.link_form, t.link_table, t.is_read_only from dbo.svod_user_table_access t where t.link_user = v_user_link;
    return next c_tables;
    open c_columns for select c.link_table, c.link_column, c.is_read_only from dbo.svod_user_column_access c where c.link_user = v_user_link;
    return next c_columns;
end;
$$;

-- the nodes of the tree of organisations and budgets the signed-in administrator (by login) may edit
create or replace function dbo.get_local_admin_rights()
returns setof refcursor
language plpgsql as $$
declare
    c refcursor := 'rights';
begin
    open c for
        select distinct a.link_budget, a.link_organization
          from dbo.svod_user_org_access a join dbo.svod_user u on u.link = a.link_user
         where u.login = session_user;
    return next c;
end;
$$;

-- v_mode 0: the user's own rights; 1: those in force today, with those of the user's groups; 2: their periods
create or replace function dbo.get_user_organization_access(v_user_link integer default null, v_mode integer default 0)
returns setof refcursor
language plpgsql as $$
declare
    c refcursor := 'organization_access';
begin
    if v_mode = 1 then
        open c for
            select distinct a.link_budget, a.link_organization
              from dbo.svod_user_org_access a
             where (a.link_user = v_user_link or a.link_user in (select g.link_group from dbo.svod_user_group g where g.link_user = v_user_link))
               and coalesce(a.date_begin, current_date) <= current_date and coalesce(a.date_end, current_date) >= current_date;
    elsif v_mode = 2 then
        open c for
            select a.link_budget, a.link_organization, a.date_begin, a.date_end, a.with_history
              from dbo.svod_user_org_access a where a.link_user = v_user_link;
    else
        open c for
            select a.link_budget, a.link_organization, a.with_history
              from dbo.svod_user_org_access a where a.link_user = v_user_link;
    end if;
    return next c;
end;
$$;

create or replace function dbo.unmark_user_orgs_with_history(v_user_link integer default null)
returns setof refcursor
language plpgsql as $$
begin
    update dbo.svod_user_org_access set with_history = false where link_user = v_user_link;
end;
$$;

create or replace function dbo.get_user_object_access(v_user_link integer, v_kind varchar)
returns setof refcursor
language plpgsql as $$
declare
    c refcursor := lower(v_kind) || '_access';
begin
    open c for select a.link_object, a.is_permit from dbo.svod_user_object_access a where a.link_user = v_user_link and a.kind = v_kind;
    return next c;
end;
$$;

create or replace function dbo.get_user_statuses_access(v_user_link integer default null)
returns setof refcursor language sql as $$ select dbo.get_user_object_access(v_user_link, 'STATUS') $$;

create or replace function dbo.get_user_dictionaries_access(v_user_link integer default null)
returns setof refcursor language sql as $$ select dbo.get_user_object_access(v_user_link, 'DICTION') $$;

create or replace function dbo.get_user_bpms_divisions(v_user_link integer default null)
returns setof refcursor language sql as $$ select dbo.get_user_object_access(v_user_link, 'BPMS_DIVISION') $$;

-- adds the users with the logins (separated by ";") to the group and returns its members
create or replace function dbo.add_group_users(v_group_link integer default null, v_logins text default null)
returns setof refcursor
language plpgsql as $$
declare
    c refcursor := 'role_structure';
begin
    insert into dbo.svod_user_group (link_user, link_group)
        select u.link, v_group_link from dbo.svod_user u
         where u.login in (select trim(p) from unnest(string_to_array(coalesce(v_logins, ''), ';')) p where trim(p) <> '')
        on conflict do nothing;
    open c for select g.link_group as link_owner, g.link_user, u.login, u.name from dbo.svod_user_group g join dbo.svod_user u on u.link = g.link_user where g.link_group = v_group_link;
    return next c;
end;
$$;

-- gives the user the administrator's role (user_type 1), or takes it away (back to 0)
create or replace function dbo.manage_user_admin_role(v_user_link integer default null)
returns setof refcursor
language plpgsql as $$
begin
    update dbo.svod_user set user_type = case when user_type = 1 then 0 else 1 end where link = v_user_link and user_type in (0, 1);
end;
$$;

create or replace function dbo.get_user_files(v_user_link integer default null)
returns setof refcursor
language plpgsql as $$
declare
    c refcursor := 'files';
begin
    open c for select f.link_file, f.link_user, f.file_name from dbo.svod_user_file f where f.link_user = v_user_link order by f.link_file;
    return next c;
end;
$$;

-- the files of v_xdata (a data set's XML, table FILES): new ones (a negative link, with content in
-- base64) are added, the others renamed; those of FILES_DELETED (132's UserModel) are deleted
create or replace function dbo.save_user_files(v_user_link integer default null, v_xdata text default null)
returns setof refcursor
language plpgsql as $$
declare
    f xml;
    c refcursor := 'result';
begin
    foreach f in array xpath('/*/FILES', v_xdata::xml) loop
        if (xpath('/*/link_file/text()', f))[1]::text::integer < 0 then
            insert into dbo.svod_user_file (link_user, file_name, content)
                values (v_user_link, (xpath('/*/file_name/text()', f))[1]::text, decode(coalesce((xpath('/*/content/text()', f))[1]::text, ''), 'base64'));
        else
            update dbo.svod_user_file set file_name = (xpath('/*/file_name/text()', f))[1]::text
             where link_file = (xpath('/*/link_file/text()', f))[1]::text::integer and link_user = v_user_link;
        end if;
    end loop;
    delete from dbo.svod_user_file u using xmltable('/*/FILES_DELETED' passing xmlparse(document v_xdata) columns link_file integer path 'link_file') x
     where u.link_file = x.link_file and u.link_user = v_user_link;
    open c for select 0 as error_id;
    return next c;
end;
$$;

-- saves the user (table USER), its groups (USER_GROUPS) and its rights on the forms (FORM_ACCESS) of
-- v_xdata; a new user (negative link) is added
create or replace function dbo.RA_USER_PERMISSION_SAVE(v_user_link integer default null, v_request_link integer default null,
    v_action integer default null, v_xdata text default null)
returns setof refcursor
language plpgsql as $$
declare
    r xml;
    v_link integer := v_user_link;
    c refcursor := 'result';
begin
    foreach r in array xpath('/*/USER', v_xdata::xml) loop
        if v_link < 0 then
            insert into dbo.svod_user (login, name, user_type)
                values ((xpath('/*/login/text()', r))[1]::text, (xpath('/*/name/text()', r))[1]::text, coalesce((xpath('/*/user_type/text()', r))[1]::text::integer, 0))
                returning link into v_link;
        else
            update dbo.svod_user set login = coalesce((xpath('/*/login/text()', r))[1]::text, login), name = coalesce((xpath('/*/name/text()', r))[1]::text, name)
             where link = v_link;
        end if;
    end loop;
    foreach r in array xpath('/*/USER_GROUPS', v_xdata::xml) loop
        insert into dbo.svod_user_group (link_user, link_group) values (v_link, (xpath('/*/link_group/text()', r))[1]::text::integer) on conflict do nothing;
    end loop;
    -- the groups and (of a group) the members taken away: the rows deleted on the screen (<table>_DELETED)
    foreach r in array xpath('/*/USER_GROUPS_DELETED', v_xdata::xml) loop
        delete from dbo.svod_user_group where link_user = v_link and link_group = (xpath('/*/link_group/text()', r))[1]::text::integer;
    end loop;
    foreach r in array xpath('/*/ROLE_STRUCTURE', v_xdata::xml) loop
        insert into dbo.svod_user_group (link_user, link_group) values ((xpath('/*/link_user/text()', r))[1]::text::integer, v_link) on conflict do nothing;
    end loop;
    foreach r in array xpath('/*/ROLE_STRUCTURE_DELETED', v_xdata::xml) loop
        delete from dbo.svod_user_group where link_group = v_link and link_user = (xpath('/*/link_user/text()', r))[1]::text::integer;
    end loop;
    foreach r in array xpath('/*/FORM_ACCESS', v_xdata::xml) loop
        insert into dbo.svod_user_form_access (link_user, link_budget, link_organization, link_form, is_permit)
            values (v_link, (xpath('/*/link_budget/text()', r))[1]::text::integer, (xpath('/*/link_organization/text()', r))[1]::text::integer,
                    (xpath('/*/link_form/text()', r))[1]::text::integer, coalesce((xpath('/*/is_permit/text()', r))[1]::text::boolean, true))
            on conflict (link_user, link_budget, link_organization, link_form) do update set is_permit = excluded.is_permit;
    end loop;
    open c for select 0 as error_id, v_link as link_user;
    return next c;
end;
$$;

-- answers the account or edit request v_request_link (v_action as Allabex.Core.Utils.ModifyAction:
-- 3 accept, 4 reject, ...): the request is closed with the action as its state
create or replace function dbo.save_user_request(v_user_link integer default null, v_request_link integer default null,
    v_action integer default null, v_xdata text default null)
returns setof refcursor
language plpgsql as $$
declare
    c refcursor := 'result';
begin
    update dbo.svod_user_edit_request set state = v_action where link_request = v_request_link;
    open c for select 0 as error_id;
    return next c;
end;
$$;
