-- The navigator of the desktop and web clients (NavigatorAdapter): its nodes, a node whose
-- self_link names another node's link being in that node's folder. A user sees the nodes he has
-- a right to (dbo.navigator_access: the node's rights, its Access) whose complex mask is 0 (every
-- complex) or shares a complex with the caller's mask; a node under a hidden folder is hidden too.
-- node_stype is the node's type (NODE_FOLDER, NODE_DOC, NODE_SQUERY_FILTER...), plugin_name the
-- task the node opens.
create schema if not exists dbo;

create table if not exists dbo.navigator_nodes (
    link varchar(50) primary key,
    self_link varchar(50) references dbo.navigator_nodes (link),
    code varchar(100) not null,
    name varchar(255) not null,
    node_stype varchar(50),
    image varchar(255),
    selected_image varchar(255),
    is_fold boolean not null default false,
    color varchar(50),
    text_bold boolean not null default false,
    plugin_name varchar(255),
    plugin_params varchar(1000),
    complex_mask bigint not null default 0,
    orders integer not null default 0
);

create table if not exists dbo.navigator_access (
    user_name varchar(128) not null,
    link varchar(50) not null references dbo.navigator_nodes (link),
    access integer not null,
    primary key (user_name, link)
);

-- Parents come before their nodes (by depth, then order), so the client builds the tree in one pass.
create or replace function dbo.navigator_get(v_ncomplexmask bigint, v_cusername text)
    returns table (link text, self_link text, code text, name text, node_stype text, image text, selected_image text,
                   is_fold boolean, color text, text_bold boolean, plugin_name text, plugin_params text, access integer)
    language sql as
$$ with recursive v as (
       select n.*, a.access from dbo.navigator_nodes n
       join dbo.navigator_access a on a.link = n.link and a.user_name = v_cusername
       where a.access <> 0 and (n.complex_mask = 0 or n.complex_mask & v_ncomplexmask <> 0)),
   t as (
       select v.*, 0 as depth from v where v.self_link is null
       union all
       select v.*, t.depth + 1 from v join t on v.self_link = t.link)
   select t.link::text, t.self_link::text, t.code::text, t.name::text, t.node_stype::text, t.image::text,
          t.selected_image::text, t.is_fold, t.color::text, t.text_bold, t.plugin_name::text, t.plugin_params::text, t.access
   from t
   order by t.depth, t.orders, t.link $$;
