-- The ARMs (workplace profiles) of the administration (ArmsController: ArmsAdapter.CreateArmsAsync):
-- each profile has its link, code and name; dbo.arms_users holds the users a profile is set for.
create schema if not exists dbo;

create table if not exists dbo.arms (
    link serial primary key,
    code varchar(100) not null unique,
    name varchar(250) not null
);

create table if not exists dbo.arms_users (
    arm_link  integer not null references dbo.arms (link) on delete cascade,
    user_link integer not null,
    primary key (arm_link, user_link)
);

-- Makes the profile of the code and name; its link.
create or replace function dbo.arms_create(v_ccode varchar, v_cname varchar)
returns table (link integer)
language sql as $$
    insert into dbo.arms (code, name) values (v_ccode, v_cname) returning link
$$;

grant select, insert, update, delete on dbo.arms, dbo.arms_users to public;
grant usage on sequence dbo.arms_link_seq to public;
