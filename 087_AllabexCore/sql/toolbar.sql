-- Toolbars of the objects' lists and forms (ToolbarAdapter): the buttons in their order; a button
-- whose parent_code names another button of the object is in that button's group. A button with
-- visible_flag 0 is always shown, else only when the toolbar asks for one of its flags.
create schema if not exists dbo;

create table if not exists dbo.toolbar_buttons (
    obj_code varchar(50) not null,
    code varchar(100) not null,
    parent_code varchar(100),
    name varchar(255) not null,
    image varchar(255),
    hot_key varchar(50),
    plugin_name varchar(255),
    plugin_params varchar(1000),
    visible_flag integer not null default 0,
    orders integer not null default 0,
    primary key (obj_code, code)
);

create or replace function dbo.toolbar_get(v_cobjcode text, v_nvisible integer)
    returns table (code text, parent_code text, name text, image text, hot_key text, plugin_name text, plugin_params text) language sql as
$$ select b.code::text, b.parent_code::text, b.name::text, b.image::text, b.hot_key::text, b.plugin_name::text, b.plugin_params::text
   from dbo.toolbar_buttons b
   where b.obj_code = v_cobjcode and (b.visible_flag = 0 or b.visible_flag & v_nvisible <> 0)
   order by b.parent_code nulls first, b.orders, b.code $$;
