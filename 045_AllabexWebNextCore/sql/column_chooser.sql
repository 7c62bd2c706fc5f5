-- The column chooser of an object's list (Models/ColumnChooserInnerModel: ColumnChooserModel). The
-- columns of each object's list the user may show (dbo.column_chooser): the column's key (the grid's
-- data index), its shown name and its order.
create schema if not exists dbo;

create table if not exists dbo.column_chooser (
    obj_code varchar(100) not null,
    key      varchar(100) not null,
    name     varchar(250) not null,
    orders   integer not null default 0,
    primary key (obj_code, key)
);

-- The columns of the object v_cobjcode, in their order.
create or replace function dbo.column_chooser_get(v_cobjcode varchar)
returns table (key varchar, name varchar, orders integer)
language sql stable as $$
    select c.key, c.name, c.orders
    from dbo.column_chooser c
    where c.obj_code = v_cobjcode
    order by c.orders, c.key
$$;
