-- What the tasks of 031 (Tasks/Tasks.cs, BashFinTasks.cs, EdsTasks.cs) read through LoadDataModel2 where no
-- file names the procedure or table: the actual version of the dictionary cache, the BashFin codes of the
-- organisations and the certificates assigned to the users (PostgreSQL, plainest working form).

create table if not exists dbo.dictionary_cache_version (
    version varchar(100) not null
);

create or replace function dbo.get_actual_cache_version()
returns table (version varchar)
language sql as $$
    select v.version from dbo.dictionary_cache_version v limit 1;
$$;

create table if not exists dbo.bash_fin_code (
    link_organization     integer not null,
    link_budget_hierarchy integer not null default 0,  -- 0: the code of the organisation in any node
    code                  varchar(100) not null,
    primary key (link_organization, link_budget_hierarchy)
);

create or replace function dbo.get_bash_fin_code(v_link_organization integer, v_link_budget_hierarchy integer)
returns table (code varchar)
language sql as $$
    select c.code
      from dbo.bash_fin_code c
     where c.link_organization = v_link_organization
       and c.link_budget_hierarchy in (v_link_budget_hierarchy, 0)
     order by c.link_budget_hierarchy desc
     limit 1;
$$;

create table if not exists dbo.svod_user_certificate (
    link          serial primary key,
    link_user     integer not null,
    serial_number varchar(100) not null
);

create or replace function dbo.get_user_certificates(v_link_user integer)
returns table (serial_number varchar)
language sql as $$
    select c.serial_number from dbo.svod_user_certificate c where c.link_user = v_link_user order by c.link;
$$;

create or replace function dbo.get_user_eds_info(v_link_user integer)
returns table (info text)
language sql as $$
    select 'Пользователь: <b>' || coalesce(u.name, u.login) || ' (' || u.login || ')<br/></b>'
      from dbo.svod_user u
     where u.link = v_link_user;
$$;

-- The protocols of an organisation (Tasks.cs): the history of its versions and its reorganisations.
alter table dbo.organization_history add column if not exists name varchar(500);
alter table dbo.organization_history add column if not exists ppp varchar(10);
alter table dbo.organization_history add column if not exists npa varchar(500);

create or replace function dbo.get_organization_history_protocol(v_link_organization integer)
returns table (name varchar, organization_type varchar, ppp varchar, date timestamp, date2 timestamp, npa varchar)
language sql as $$
    select h.name, h.organization_type, h.ppp, h.date_begin, h.date_end, h.npa
      from dbo.organization_history h
     where h.link_organization = v_link_organization
     order by h.date_begin, h.link;
$$;

create table if not exists dbo.organization_reorganization (
    link                   serial primary key,
    link_organization      integer not null,  -- the organisation before the change
    link_organization_new  integer,           -- the organisation after the change
    form                   varchar(200),      -- the kind of change
    name1                  varchar(500),
    name2                  varchar(500),
    date                   timestamp,
    npa                    varchar(500)
);

create or replace function dbo.get_organization_reorganization(v_link_organization integer)
returns table (form varchar, name1 varchar, name2 varchar, date timestamp, npa varchar)
language sql as $$
    select r.form, r.name1, r.name2, r.date, r.npa
      from dbo.organization_reorganization r
     where v_link_organization in (r.link_organization, r.link_organization_new)
     order by r.date, r.link;
$$;
