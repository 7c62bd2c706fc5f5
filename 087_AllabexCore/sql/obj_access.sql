-- The access of users and groups to the objects of the complex (ObjAccessAdapter, the object access
-- view): the rights an object may be given (dbo.access_options: a bit each; inv is the bit when the
-- right is kept inverted, i.e. a set bit takes the right away), the tree of the objects (a node under
-- the object its self_link names; access_base: the rights the object allows; hot_key: the link of the
-- object whose access it shares) and the access kept per user and object (no row: 0).
-- Names chosen after the job: no part names them.
create schema if not exists dbo;

create table if not exists dbo.access_options (
    value integer primary key,
    name varchar(100) not null,
    inv integer not null default 0,
    orders integer not null default 0
);

create table if not exists dbo.access_objects (
    link integer primary key,
    self_link integer references dbo.access_objects (link),
    code varchar(100) not null,
    name varchar(255) not null,
    image varchar(255),
    access_base integer not null default 0,
    hot_key varchar(50),
    orders integer not null default 0
);

create table if not exists dbo.obj_access (
    user_id integer not null,
    link integer not null references dbo.access_objects (link),
    access integer not null,
    primary key (user_id, link)
);

create or replace function dbo.access_options_get()
    returns table (name text, value integer, inv integer) language sql as
$$ select o.name::text, o.value, o.inv from dbo.access_options o order by o.orders, o.value $$;

-- Parents come before their objects (by depth, then order), so the client builds the tree in one pass.
create or replace function dbo.obj_access_get(v_nuser integer)
    returns table (link text, self_link text, code text, name text, image text, access_base integer, hot_key text, access integer)
    language sql as
$$ with recursive t as (
       select o.*, 0 as depth from dbo.access_objects o where o.self_link is null
       union all
       select o.*, t.depth + 1 from dbo.access_objects o join t on o.self_link = t.link)
   select t.link::text, t.self_link::text, t.code::text, t.name::text, t.image::text, t.access_base, t.hot_key::text,
          coalesce(a.access, 0)
   from t
   left join dbo.obj_access a on a.user_id = v_nuser and a.link = t.link
   order by t.depth, t.orders, t.link $$;

create or replace function dbo.obj_access_set(v_nuser integer, v_nlink integer, v_naccess integer)
    returns void language sql as
$$ insert into dbo.obj_access (user_id, link, access) values (v_nuser, v_nlink, v_naccess)
   on conflict (user_id, link) do update set access = excluded.access $$;
