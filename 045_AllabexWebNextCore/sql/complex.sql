-- The complex of the database as the web sign-in's licensed connect takes it (LoginController: RegistrationModel.GetComplexAsync,
-- TryConnectAsync, GetErrorConnectAsync); needs login.sql. Names ours: the items of the complex (id: the item's bit in a mask),
-- the choice a user asked to remember, and the notices that refuse connections of a kind of client.
create schema if not exists dbo;

create table if not exists dbo.complex_items (
    id      integer primary key check (id between 0 and 62),
    name    varchar(250) not null,
    updated timestamp
);

create table if not exists dbo.complex_user (
    login        varchar(250) primary key,
    complex_mask bigint not null
);

create table if not exists dbo.connect_errors (
    client_kind varchar(50) primary key,
    message     text not null
);

grant select on dbo.complex_items, dbo.connect_errors to public;

-- The complex's name and the mask to work with: the role's remembered choice, else all items.
create or replace function dbo.complex_get()
returns table (complex_name varchar, complex_mask bigint, remember boolean)
language sql stable security definer as $$
    select (select p.complex_name from dbo.sys_project_class p limit 1),
           coalesce(u.complex_mask, (select coalesce(sum(1::bigint << i.id), 0)::bigint from dbo.complex_items i)),
           u.login is not null
      from (select 1) one left join dbo.complex_user u on u.login = session_user
$$;

-- Keeps the role's choice when it is to be remembered, else forgets it; the chosen items with their last updates.
create or replace function dbo.complex_connect(v_nmask bigint, v_bremember boolean)
returns table (id integer, updated timestamp)
language plpgsql security definer as $$
begin
    if v_bremember then
        insert into dbo.complex_user (login, complex_mask) values (session_user, v_nmask)
            on conflict (login) do update set complex_mask = excluded.complex_mask;
    else
        delete from dbo.complex_user where login = session_user;
    end if;
    return query select i.id, i.updated from dbo.complex_items i where v_nmask & (1::bigint << i.id) <> 0 order by i.id;
end
$$;

-- Why connections of the kind of client are refused now; null when they are taken.
create or replace function dbo.connect_error(v_ckind varchar)
returns text language sql stable as $$
    select message from dbo.connect_errors where client_kind = v_ckind
$$;
