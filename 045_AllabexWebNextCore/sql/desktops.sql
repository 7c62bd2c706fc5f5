-- The users' desktops (045's Desktop and DesktopGroup controllers, 087's DesktopHierarchyModel, DesktopGroupModel):
-- a desktop's own row as the page saves it (its values, in its layout: the name second, its id seventh), its items and
-- widgets (each a row of values as the page saves it), its background picture, its owner and the users it is shown
-- to. Load after login.sql (dbo.sys_users). Every name here is ours: no file names the desktop's tables.
create schema if not exists dbo;

create table if not exists dbo.desktops (
    link       serial primary key,
    name       varchar(250) not null,
    owner_link integer,
    is_system  boolean not null default false,
    desktop    text[],
    image      bytea
);

create table if not exists dbo.desktop_items (
    desktop_link integer not null references dbo.desktops (link) on delete cascade,
    orders       integer not null,
    item         text[] not null,
    primary key (desktop_link, orders)
);

create table if not exists dbo.desktop_widgets (
    desktop_link integer not null references dbo.desktops (link) on delete cascade,
    orders       integer not null,
    widget       text[] not null,
    primary key (desktop_link, orders)
);

create table if not exists dbo.desktop_users (
    desktop_link integer not null references dbo.desktops (link) on delete cascade,
    user_link    integer not null,
    primary key (desktop_link, user_link)
);

-- The desktops the user v_nuser sees: own, shown to the user, and the system ones.
create or replace function dbo.desktop_list(v_nuser integer)
    returns table (link integer, name varchar, owner_link integer, owner_name varchar, is_system boolean) language sql as
$$ select d.link, d.name, d.owner_link, u.full_name, d.is_system from dbo.desktops d left join dbo.sys_users u on u.id = d.owner_link
   where d.is_system or d.owner_link = v_nuser or exists (select 1 from dbo.desktop_users s where s.desktop_link = d.link and s.user_link = v_nuser)
   order by d.name, d.link $$;

-- A desktop by its link, else by its name, else the first the user v_nuser sees: its row, its items, its widgets.
create or replace function dbo.desktop_get(v_nlink integer, v_cname varchar, v_nuser integer) returns setof refcursor language plpgsql as $$
declare c0 refcursor := 'desktop'; c1 refcursor := 'desktop_items'; c2 refcursor := 'desktop_widgets'; v_link integer;
begin
    select l.link into v_link from dbo.desktop_list(v_nuser) l
    where (v_nlink is not null and l.link = v_nlink) or (v_nlink is null and (v_cname is null or l.name = v_cname)) order by l.link limit 1;
    open c0 for select d.link, d.name, d.owner_link, d.is_system, d.desktop from dbo.desktops d where d.link = v_link; return next c0;
    open c1 for select i.item from dbo.desktop_items i where i.desktop_link = v_link order by i.orders; return next c1;
    open c2 for select w.widget from dbo.desktop_widgets w where w.desktop_link = v_link order by w.orders; return next c2;
end $$;

-- Saves a desktop: its row (a link that is empty or not a saved desktop's adds one, owned by v_nuser), its items and
-- widgets (replacing the saved ones); the picture when given. Gives the desktop's link.
create or replace function dbo.desktop_save(v_nlink integer, v_cname varchar, v_adesktop text[], v_aitems text, v_awidgets text,
    v_bimage bytea, v_nuser integer) returns integer language plpgsql as $$
declare v_link integer := v_nlink;
begin
    if v_link is null or not exists (select 1 from dbo.desktops d where d.link = v_link) then
        insert into dbo.desktops (name, owner_link, desktop, image) values (v_cname, v_nuser, v_adesktop, v_bimage) returning link into v_link;
    else
        update dbo.desktops set name = v_cname, desktop = v_adesktop, image = coalesce(v_bimage, image) where link = v_link;
    end if;
    delete from dbo.desktop_items where desktop_link = v_link;
    insert into dbo.desktop_items (desktop_link, orders, item)
        select v_link, r.n, array(select jsonb_array_elements_text(r.v)) from jsonb_array_elements(coalesce(v_aitems, '[]')::jsonb) with ordinality r(v, n);
    delete from dbo.desktop_widgets where desktop_link = v_link;
    insert into dbo.desktop_widgets (desktop_link, orders, widget)
        select v_link, r.n, array(select jsonb_array_elements_text(r.v)) from jsonb_array_elements(coalesce(v_awidgets, '[]')::jsonb) with ordinality r(v, n);
    return v_link;
end $$;

-- The users and whether the desktop v_nlink is shown to each.
create or replace function dbo.desktop_users_get(v_nlink integer) returns table (link integer, name varchar, checked boolean) language sql as
$$ select u.id, coalesce(u.full_name, u.login), exists (select 1 from dbo.desktop_users s where s.desktop_link = v_nlink and s.user_link = u.id)
   from dbo.sys_users u order by 2 $$;
