-- Plainest PostgreSQL form of the address registry (KLADR) the ImportKladrAdapter fills and updates.
-- The adapter writes the uploaded rows into "kladr" (named without schema) tagged with the batch's row_id;
-- registry rows have no row_id. Invented here (no part names them): dbo.X_EVENTS (the event log the
-- registry's log procedure reads) and dbo.KLADR_PARENT_CODE (the parent's code).
create schema if not exists dbo;

create table kladr (link int not null default 0, link_self int, code varchar(17), name varchar(255), socr varchar(16),
  p_index varchar(6), gninmb varchar(4), uno varchar(4), ocatd varchar(11), korp varchar(10), type smallint,
  user_added smallint not null default 0, link_oksm smallint, row_id uuid);

create table dbo.X_EVENTS (link serial primary key, event_date timestamp not null default now(), app_name varchar(64),
  obj_code varchar(64) not null, message varchar(1024));

-- The code of the parent: the code SS RRR GGG PPP (AA) with its last non-zero level zeroed; a street (17 digits)
-- belongs to its place; a region has no parent.
create function dbo.KLADR_PARENT_CODE(v_code varchar) returns varchar
language sql immutable as $$ select case
  when length(v_code) > 13 then left(v_code, 11) || '00'
  when substr(v_code, 9, 3) <> '000' then left(v_code, 8) || '00000'
  when substr(v_code, 6, 3) <> '000' then left(v_code, 5) || '00000000'
  when substr(v_code, 3, 3) <> '000' then left(v_code, 2) || '00000000000' end $$;

-- The uploaded rows update the registry rows of the same code; rows of new codes join the registry under new links.
create function dbo.X_KLADR_UPDATE(v_cappname varchar) returns void
language plpgsql as $$
declare v_updated int; v_added int;
begin
  update kladr k set name = s.name, socr = s.socr, p_index = s.p_index, gninmb = s.gninmb, uno = s.uno, ocatd = s.ocatd, korp = s.korp
    from kladr s where s.row_id is not null and k.row_id is null and k.code = s.code;
  get diagnostics v_updated = row_count;
  with n as (select ctid, (select coalesce(max(link), 0) from kladr) + row_number() over (order by code) as link from kladr s
             where s.row_id is not null and not exists (select 1 from kladr k where k.row_id is null and k.code = s.code))
  update kladr s set link = n.link, row_id = null from n where s.ctid = n.ctid;
  get diagnostics v_added = row_count;
  insert into dbo.X_EVENTS (app_name, obj_code, message) values (v_cappname, 'KLADR', format('updated %s, added %s', v_updated, v_added));
end $$;

-- Each registry row points to its parent's link; the return code is 0.
create function dbo.X_KLADR_UPDATE_LINK_SELF(out v_ret int)
language plpgsql as $$ begin
  update kladr k set link_self = p.link from kladr p
    where k.row_id is null and p.row_id is null and p.code = dbo.KLADR_PARENT_CODE(k.code);
  v_ret := 0;
end $$;

-- The uploaded rows left (those of known codes) are removed once the registry is updated.
create function dbo.KLADR_COMPLETE_UPDATE() returns void
language sql as $$ delete from kladr where row_id is not null $$;

create function dbo.x_events_get_info_kladr() returns table (event_date timestamp, app_name varchar, message varchar)
language sql as $$ select event_date, app_name, message from dbo.X_EVENTS where obj_code = 'KLADR' order by link $$;
