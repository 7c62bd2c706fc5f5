-- Plainest PostgreSQL form of the organisations' access to the objects (AccessOrganizationAdapter), over the
-- objects of 087's sql/obj_access.sql (run that first). The procedures are named by the adapter; the table of
-- the access kept per organisation (department) and object (no row: 0) is invented here.
create schema if not exists dbo;

create table dbo.obj_access_dep (
    dep_link integer not null,
    link integer not null references dbo.access_objects (link),
    access integer not null,
    primary key (dep_link, link)
);

-- The objects (those under the node, and the one with the code and those under it, when given) with the
-- organisation's access, parents first; the mode (access, nastr, access&navigator) and debug flag do not
-- change the list here.
create function dbo.x_admin_object_list_order_cover(v_cmode varchar, v_link_dep integer, v_codeobject varchar, v_nnode integer, v_debug integer)
    returns table (link text, self_link text, code text, name text, image text, access_base integer, hot_key text, access integer)
    language sql as
$$ with recursive t as (
       select o.*, 0 as depth from dbo.access_objects o
        where (v_nnode is null and (coalesce(v_codeobject, '') = '' and o.self_link is null or o.code = v_codeobject))
           or o.self_link = v_nnode
       union all
       select o.*, t.depth + 1 from dbo.access_objects o join t on o.self_link = t.link)
   select t.link::text, t.self_link::text, t.code::text, t.name::text, t.image::text, t.access_base, t.hot_key::text,
          coalesce(a.access, 0)
   from t
   left join dbo.obj_access_dep a on a.dep_link = v_link_dep and a.link = t.link
   order by t.depth, t.orders, t.link $$;

create function dbo.x_admin_set_access_object(v_nobj integer, v_ndep integer, v_nvalue integer)
    returns void language sql as
$$ insert into dbo.obj_access_dep (dep_link, link, access) values (v_ndep, v_nobj, v_nvalue)
   on conflict (dep_link, link) do update set access = excluded.access $$;
