-- Plainest PostgreSQL form of the user record selections (SmetaOtborAdapter) for journals (JURN), turnover
-- sheets (OSV) and account states (ACC_STATE). The procedures are named by the adapter; the tables are
-- invented here: a selection variant of a journal/sheet/state (dbo.user_otbor), its selection rows and
-- records and the state line's fields, each row kept whole as JSON (their columns are the client's
-- analytic fields, given by the schema the client sends).
create schema if not exists dbo;

create table dbo.user_otbor (link serial primary key, mode varchar(16) not null, link_owner int not null, link_up int,
  link_template int, comment varchar(1024));
create table dbo.user_otbor_row (link_otbor int not null, row_data jsonb not null);
create table dbo.user_otbor_record (link_otbor int not null, row_data jsonb not null);
create table dbo.user_otbor_fields_nastr (link_otbor int not null, row_data jsonb not null);
-- selections saved with no variant (X_SAVE_USER_OTBOR)
create table dbo.user_otbor_grouping (row_data jsonb not null);

-- the variants of an owner (VARIANT), the selection rows (OTBOR) and records (RECORD) of one variant, and for
-- account states the state line's fields (FIELDS_NASTR)
create function dbo.otbor_cursors(v_mode varchar, v_owner int, v_link int) returns setof refcursor
language plpgsql as $$
declare c1 refcursor; c2 refcursor; c3 refcursor; c4 refcursor;
begin
  open c1 for select link, link_up, comment from dbo.user_otbor where mode = v_mode and link_owner = v_owner order by link;
  return next c1;
  open c2 for select row_data from dbo.user_otbor_row where link_otbor = v_link;
  return next c2;
  open c3 for select row_data from dbo.user_otbor_record where link_otbor = v_link;
  return next c3;
  if v_mode = 'ACC_STATE' then
    open c4 for select row_data from dbo.user_otbor_fields_nastr where link_otbor = v_link;
    return next c4;
  end if;
end $$;

create function dbo.GetOtborByJO(v_ilinkjo int, v_ilink_jo_nastr int) returns setof refcursor
language sql as $$ select dbo.otbor_cursors('JURN', v_ilinkjo, v_ilink_jo_nastr) $$;
-- the identifier gives the variant's link as text
create function dbo.GetOtborByJO(v_ilinkjo int, v_ilink_jo_nastr varchar) returns setof refcursor
language sql as $$ select dbo.otbor_cursors('JURN', v_ilinkjo, v_ilink_jo_nastr::int) $$;
create function dbo.GetOtborOSV(v_iob_ved int) returns setof refcursor
language sql as $$ select dbo.otbor_cursors('OSV', v_iob_ved, (select max(link) from dbo.user_otbor where mode = 'OSV' and link_owner = v_iob_ved)) $$;
create function dbo.GetOtborACC(v_ilink int) returns setof refcursor
language sql as $$ select dbo.otbor_cursors('ACC_STATE', v_ilink, (select max(link) from dbo.user_otbor where mode = 'ACC_STATE' and link_owner = v_ilink)) $$;

-- the selection rows and records of one variant of an owner
create function dbo.user_otbor_get(v_mode varchar, v_owner int, v_link int) returns setof refcursor
language plpgsql as $$
declare c1 refcursor; c2 refcursor;
begin
  open c1 for select r.row_data from dbo.user_otbor_row r join dbo.user_otbor o on o.link = r.link_otbor
    where o.link = v_link and o.mode = v_mode and o.link_owner = v_owner;
  return next c1;
  open c2 for select r.row_data from dbo.user_otbor_record r join dbo.user_otbor o on o.link = r.link_otbor
    where o.link = v_link and o.mode = v_mode and o.link_owner = v_owner;
  return next c2;
end $$;
create function dbo.X_GET_USER_OTBOR(v_ilinkjo int, v_ilinkfilter int) returns setof refcursor
language sql as $$ select dbo.user_otbor_get('JURN', v_ilinkjo, v_ilinkfilter) $$;
create function dbo.OSV_GET_USER_OTBOR(v_iob_ved int, v_ilinkfilter int) returns setof refcursor
language sql as $$ select dbo.user_otbor_get('OSV', v_iob_ved, v_ilinkfilter) $$;
create function dbo.ACC_GET_USER_OTBOR(v_iacc_state int, v_ilinkfilter int) returns setof refcursor
language sql as $$ select dbo.user_otbor_get('ACC_STATE', v_iacc_state, v_ilinkfilter) $$;

-- a new variant of an owner made from a template variant (its rows and records copied); gives its link
create function dbo.user_otbor_create(v_mode varchar, v_owner int, v_link_up int, v_template int, v_comment varchar) returns table (link int)
language plpgsql as $$
declare v_link int;
begin
  insert into dbo.user_otbor (mode, link_owner, link_up, link_template, comment) values (v_mode, v_owner, v_link_up, v_template, v_comment)
    returning user_otbor.link into v_link;
  insert into dbo.user_otbor_row select v_link, row_data from dbo.user_otbor_row where link_otbor = v_template;
  insert into dbo.user_otbor_record select v_link, row_data from dbo.user_otbor_record where link_otbor = v_template;
  return query select v_link;
end $$;
create function dbo.X_SAVE_JO_USER_OTBOR(v_ilink int, v_ilink_up int, v_ilink_jo int, v_ccomment varchar) returns table (link int)
language sql as $$ select * from dbo.user_otbor_create('JURN', v_ilink_jo, v_ilink_up, v_ilink, v_ccomment) $$;
create function dbo.X_SAVE_OSV_USER_OTBOR(v_ilink int, v_iob_ved int, v_ccomment varchar) returns table (link int)
language sql as $$ select * from dbo.user_otbor_create('OSV', v_iob_ved, null, v_ilink, v_ccomment) $$;
create function dbo.X_SAVE_ACC_USER_OTBOR(v_ilink int, v_iacc_state int, v_ccomment varchar) returns table (link int)
language sql as $$ select * from dbo.user_otbor_create('ACC_STATE', v_iacc_state, null, v_ilink, v_ccomment) $$;

-- deletes a variant of an owner (in the group given, for journals) with its rows; gives the links deleted
create function dbo.user_otbor_delete(v_mode varchar, v_owner int, v_link_up int, v_link int) returns table (link int)
language plpgsql as $$
begin
  delete from dbo.user_otbor_row where link_otbor = v_link;
  delete from dbo.user_otbor_record where link_otbor = v_link;
  delete from dbo.user_otbor_fields_nastr where link_otbor = v_link;
  return query delete from dbo.user_otbor o where o.link = v_link and o.mode = v_mode and o.link_owner = v_owner
    and (v_link_up is null or o.link_up = v_link_up) returning o.link;
end $$;
create function dbo.X_DEL_JO_USER_OTBOR(v_ilink_jo int, v_ilink_up int, v_ilink_filter int) returns table (link int)
language sql as $$ select * from dbo.user_otbor_delete('JURN', v_ilink_jo, v_ilink_up, v_ilink_filter) $$;
create function dbo.OSV_DEL_USER_OTBOR(v_iob_ved int, v_ilink_filter int) returns table (link int)
language sql as $$ select * from dbo.user_otbor_delete('OSV', v_iob_ved, null, v_ilink_filter) $$;
create function dbo.ACC_DEL_USER_OTBOR(v_iacc_state int, v_ilink_filter int) returns table (link int)
language sql as $$ select * from dbo.user_otbor_delete('ACC_STATE', v_iacc_state, null, v_ilink_filter) $$;

-- the selection rows (session temp table canalit_otbors) and records (canalit_otbors_record) of a variant replace its own
create function dbo.user_otbor_save_record(v_link int) returns void
language plpgsql as $$
begin
  delete from dbo.user_otbor_row where link_otbor = v_link;
  delete from dbo.user_otbor_record where link_otbor = v_link;
  insert into dbo.user_otbor_row select v_link, to_jsonb(t) from canalit_otbors t;
  insert into dbo.user_otbor_record select v_link, to_jsonb(t) from canalit_otbors_record t;
end $$;
create function dbo.X_SAVE_JO_USER_OTBOR_RECORD(v_ilink_filtr int) returns void
language sql as $$ select dbo.user_otbor_save_record(v_ilink_filtr) $$;
create function dbo.OSV_SAVE_USER_OTBOR_RECORD(v_ilink_filtr int) returns void
language sql as $$ select dbo.user_otbor_save_record(v_ilink_filtr) $$;
create function dbo.ACC_SAVE_USER_OTBOR_RECORD(v_ilink_filtr int) returns void
language sql as $$ select dbo.user_otbor_save_record(v_ilink_filtr) $$;

-- the grouping selections of the session temp table canalit_otbors
create function dbo.X_SAVE_USER_OTBOR() returns void
language plpgsql as $$
begin
  insert into dbo.user_otbor_grouping select to_jsonb(t) from canalit_otbors t;
end $$;

-- the fields shown in an account state's status line (session temp table cacc_state_nastr on save); the adapter
-- names the reading procedure with no schema
create function public.X_GET_ACC_STATE_FIELDS_NASTR(v_ilinkotbor int) returns table (row_data jsonb)
language sql as $$ select row_data from dbo.user_otbor_fields_nastr where link_otbor = v_ilinkotbor $$;
create function dbo.X_SAVE_ACC_STATE_FIELDS_NASTR(v_ilinkotbor int) returns void
language plpgsql as $$
begin
  delete from dbo.user_otbor_fields_nastr where link_otbor = v_ilinkotbor;
  insert into dbo.user_otbor_fields_nastr select v_ilinkotbor, to_jsonb(t) from cacc_state_nastr t;
end $$;
