-- The access of users and groups to the buttons of the objects' toolbars (ToolbarAccessAdapter,
-- the toolbar access view): a row per user and button the access was set for (access 1: the user
-- has the button, 0: not); a button with no row is not given. The buttons are those of
-- sql/toolbar.sql (dbo.toolbar_buttons). Names chosen after the job: no part names them.
create schema if not exists dbo;

create table if not exists dbo.toolbar_access (
    user_id integer not null,
    obj_code varchar(50) not null,
    code varchar(100) not null,
    access integer not null,
    primary key (user_id, obj_code, code)
);

-- The object's buttons, a group before its buttons, with the user's access to each.
create or replace function dbo.toolbar_access_get(v_nuser integer, v_cobjcode text)
    returns table (code text, parent_code text, name text, image text, access integer) language sql as
$$ select b.code::text, b.parent_code::text, b.name::text, b.image::text, coalesce(a.access, 0)
   from dbo.toolbar_buttons b
   left join dbo.toolbar_access a on a.user_id = v_nuser and a.obj_code = b.obj_code and a.code = b.code
   where b.obj_code = v_cobjcode
   order by b.parent_code nulls first, b.orders, b.code $$;

create or replace function dbo.toolbar_access_set(v_nuser integer, v_cobjcode text, v_ccode text, v_naccess integer)
    returns void language sql as
$$ insert into dbo.toolbar_access (user_id, obj_code, code, access) values (v_nuser, v_cobjcode, v_ccode, v_naccess)
   on conflict (user_id, obj_code, code) do update set access = excluded.access $$;
