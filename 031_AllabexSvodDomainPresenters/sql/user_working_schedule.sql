-- The working schedule of the users (132's DomainModels.Admin.UserWorkingSheduleModel behind 031's
-- Presenters/Admin/UserWorkingShedulePresenter): the schedules, the groups of users and the users of
-- each. No part names these tables and procedures: they are named here after the screen's job.
-- Tables of the users: user_admin.sql (run it first). PostgreSQL: the arguments are named
-- v_<name of the caller's parameter>; the read returns its result sets as cursors.
create schema if not exists dbo;

create table if not exists dbo.user_working_schedule (
    link       serial primary key,
    name       varchar(500),
    time_begin time,
    time_end   time
);

create table if not exists dbo.user_working_group (
    link serial primary key,
    name varchar(500)
);

-- link_owner: a schedule or a group
create table if not exists dbo.user_working_link (
    link_owner integer not null,
    link_user  integer not null,
    primary key (link_owner, link_user)
);

create or replace function dbo.get_user_working_schedule()
returns setof refcursor
language plpgsql as $$
declare
    c_tree   refcursor := 'tree';
    c_groups refcursor := 'groups';
    c_links  refcursor := 'links';
begin
    open c_tree for select s.link, s.name, s.time_begin, s.time_end from dbo.user_working_schedule s order by s.link;
    return next c_tree;
    open c_groups for select g.link, g.name from dbo.user_working_group g order by g.link;
    return next c_groups;
    open c_links for select l.link_owner, l.link_user, u.login, u.name as fio from dbo.user_working_link l
        left join dbo.svod_user u on u.link = l.link_user order by l.link_owner, l.link_user;
    return next c_links;
end;
$$;

-- writes the changed schedules and groups (by link; a new one has none) and the users added (the columns of the tables read, lower case)
create or replace function dbo.save_user_working_schedule(v_xdata text)
returns table (error text)
language plpgsql as $$
declare
    x xml := v_xdata::xml;
begin
    update dbo.user_working_schedule s set name = t.name
    from xmltable('//TREE' passing x columns link integer path 'link', name varchar path 'name') t
    where t.link is not null and s.link = t.link;
    insert into dbo.user_working_schedule (name)
    select t.name from xmltable('//TREE' passing x columns link integer path 'link', name varchar path 'name') t where t.link is null;
    update dbo.user_working_group g set name = t.name
    from xmltable('//GROUPS' passing x columns link integer path 'link', name varchar path 'name') t
    where t.link is not null and g.link = t.link;
    insert into dbo.user_working_group (name)
    select t.name from xmltable('//GROUPS' passing x columns link integer path 'link', name varchar path 'name') t where t.link is null;
    insert into dbo.user_working_link (link_owner, link_user)
    select t.link_owner, t.link_user from xmltable('//LINKS' passing x columns link_owner integer path 'link_owner', link_user integer path 'link_user') t
    on conflict do nothing;
    -- the users, schedules and groups deleted on the screen (<table>_DELETED, 132's UserWorkingSheduleModel)
    delete from dbo.user_working_link l
     using xmltable('//LINKS_DELETED' passing x columns link_owner integer path 'link_owner', link_user integer path 'link_user') t
     where l.link_owner = t.link_owner and l.link_user = t.link_user;
    delete from dbo.user_working_link l using xmltable('//TREE_DELETED | //GROUPS_DELETED' passing x columns link integer path 'link') t where l.link_owner = t.link;
    delete from dbo.user_working_schedule s using xmltable('//TREE_DELETED' passing x columns link integer path 'link') t where s.link = t.link;
    delete from dbo.user_working_group g using xmltable('//GROUPS_DELETED' passing x columns link integer path 'link') t where g.link = t.link;
    return;
end;
$$;
