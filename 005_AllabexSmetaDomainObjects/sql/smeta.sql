-- Plainest PostgreSQL form of the objects the Smeta adapters call (KKTAdapter, AppUpdateAdapter, ImportEdsTemplateAdapter).
create schema if not exists dbo;

-- fiscal cash-register devices and their drivers
create table dbo.USER_INFO (dep_link int not null);
create table dbo.FR_EXTERNAL_DEVICE (link int primary key, serial_number varchar(64), dep_link int not null, is_used int not null default 1);
create table dbo.FR_DRIVERS (link_up int not null references dbo.FR_EXTERNAL_DEVICE(link), version varchar(32), publisher varchar(255), location varchar(1024));

-- region of the database, for application updates
create table dbo.X_REGION (code varchar(16) not null, name varchar(255));
create function dbo.XK_GET_REGION() returns table (code varchar, name varchar)
language sql as $$ select code, name from dbo.X_REGION $$;

-- signature templates by object code
create table dbo.EDS_TEMPLATE (obj_code varchar(64) not null);
create function dbo.GET_EDS_TEMPLATE(v_cobjcode varchar) returns table (has_template boolean)
language sql as $$ select exists(select 1 from dbo.EDS_TEMPLATE where obj_code = v_cobjcode) $$;

-- analytics of account rests on a date (AnalyticInfoFromRestAdapter)
create table dbo.REST_ANALIT (rest_date timestamp not null, account int not null, analit_link int not null, analit_code varchar(64), get_analit_code varchar(64), analit_value varchar(255));
create function dbo.ANALIT_INFO_FROM_REST(v_ddate timestamp, v_iaccount int, v_ianalit_link int, v_canalit_code varchar, v_cget_analit_code varchar)
returns table (analit_code varchar, analit_value varchar)
language sql as $$ select get_analit_code, analit_value from dbo.REST_ANALIT
  where rest_date = v_ddate and account = v_iaccount and analit_link = v_ianalit_link and analit_code = v_canalit_code and get_analit_code = v_cget_analit_code $$;

-- full address of an address record (GetFullAddressAdapter)
create table dbo.X_ADDRESS (link int primary key, full_adr varchar(1024));
create function dbo.X_FULL_ADR(v_link int) returns table (full_adr varchar)
language sql as $$ select full_adr from dbo.X_ADDRESS where link = v_link $$;

-- news read marks of users (NewsAdapter.SetActualNewsAsync): the marks come through the session's temp table tabNewsUser
create table dbo.R_NEWS_USER (link_news int not null, link_user int not null, is_actual int not null default 0, is_old int not null default 0);
create function dbo.RI_NEWS_SAVE_ACTUAL(v_ilink_user int) returns void
language plpgsql as $$ begin
  update dbo.R_NEWS_USER u set is_actual = t.is_actual, is_old = t.is_old from tabnewsuser t where u.link_news = t.link_news and u.link_user = v_ilink_user;
end $$;

-- the text of a posting (SelectDictHOAdapter.LoadProvFullTextAsync)
create function dbo.BX_XOZ_OPER_GET_PROVFULLTEXT(out v_strresult varchar, v_intdt int, v_intkt int, v_intdtkbk int, v_intktkbk int, v_intdtsgu int, v_intktsgu int)
language sql as $$ select concat('Дт ', v_intdt, '.', v_intdtkbk, '.', v_intdtsgu, ' Кт ', v_intkt, '.', v_intktkbk, '.', v_intktsgu) $$;

-- saving news through the session's temp tables (NewsEditAdapter.SaveChangesAsync through AdapterUtils.SaveAsync):
-- the save script makes the temp tables, the save function reads them and leaves its messages by the run's GUID
create table dbo.R_NEWS (link int primary key, title varchar(255));
create table dbo.RA_OUTPUT (uguid uuid not null, message varchar(1024));
create function dbo.RA_SCRIPT_SAVE_TABLE(out v_vcscript text, v_vcsaveproc varchar, v_tmode int)
language sql as $$ select case v_vcsaveproc when 'RI_NEWS_SAVE' then
  'create temp table tabnews (del int, link int, title varchar(255)); create temp table tabnewsuser (del int, link_news int, link_user int);
   create temp table tabnewsfile (del int, link_news int, file_name varchar(255)); create temp table tabnewsschedule (del int, link_news int, show_date timestamp);' end $$;
create function dbo.RI_NEWS_SAVE(v_uguid uuid) returns int
language plpgsql as $$ begin
  delete from dbo.R_NEWS n using tabnews t where t.del = 1 and n.link = t.link;
  insert into dbo.R_NEWS select link, title from tabnews where del = 0 on conflict (link) do update set title = excluded.title;
  insert into dbo.RA_OUTPUT select v_uguid, 'saved ' || count(*) from tabnews where del = 0;
  raise notice 'news saved';
  return 0;
end $$;
-- a news item's attached file (NewsAdapter.GetFileDataAsync reads DATA by LINK_NEWS and LINK_FILE)
create table dbo.R_NEWS_FILE (link_news int not null, link_file int not null, data bytea);
create function dbo.RA_OUTPUT_SELECT(v_uguid uuid) returns table (message varchar)
language sql as $$ select message from dbo.RA_OUTPUT where uguid = v_uguid $$;

-- a Smeta document (SmetaDocumentEditAdapter; registered in dbo.sys_objects of 087's objects.sql): its edit function
-- returns the document's tables as cursors; a new document copied from a template reads the template row from the
-- session's temp table tmp_templaterest
create table dbo.G_PROV (link int primary key, num varchar(32), summa numeric);
create table dbo.G_PROV_ROWS (link_doc int not null, account varchar(32), summa numeric);
create table dbo.G_PROV_STATES (link_doc int not null, state_code varchar(16), value int);
create function dbo.G_PROV_EDIT(v_link varchar) returns setof refcursor
language plpgsql as $$
declare doc refcursor := 'doc'; rows refcursor := 'rows';
begin
  if v_link is null and to_regclass('pg_temp.tmp_templaterest') is not null then
    open doc for select null::int as link, num, summa from tmp_templaterest;
  else
    open doc for select link, num, summa from dbo.G_PROV where link = v_link::int;
  end if;
  return next doc;
  open rows for select account, summa from dbo.G_PROV_ROWS where link_doc = v_link::int;
  return next rows;
end $$;
create function dbo.GET_G_PROV_STATES(v_link_doc varchar, v_mode varchar) returns table (state_code varchar, value int, mode varchar)
language sql as $$ select state_code, value, v_mode from dbo.G_PROV_STATES where link_doc = v_link_doc::int $$;

-- importing accounting entries (ImportProvAdapter): the entries come in the session's temp table prov, the
-- import's values in dbo.sys_values under the call's RID; the report of the import is the second result
create table if not exists dbo.sys_values (rid uuid not null, name text, value text);
create table dbo.PROV (debet varchar(32), kredit varchar(32), summa numeric, note varchar(255));
create function dbo.BK_IMPORT_PROV(v_rid uuid) returns setof refcursor
language plpgsql as $$
declare head refcursor := 'head'; rep refcursor := 'rep';
begin
  insert into dbo.PROV select debet, kredit, summa, (select value from dbo.sys_values where rid = v_rid and name = 'NOTE') from prov;
  open head for select 1 as empty where false;
  return next head;
  open rep for select debet, kredit, summa from prov order by debet;
  return next rep;
end $$;

-- documents of an object in a grid mode (GridDocListAdapter.LoadOperRestAsync): the mode's parameters come in
-- dbo.sys_values under the call's RID
create function dbo.DOC_ALL_MODE_EXEC(v_cobjcode varchar, v_cmode varchar, v_rid uuid) returns table (link int, num varchar, summa numeric)
language sql as $$ select link, num, summa from dbo.G_PROV
  where v_cobjcode = 'G_PROV' and v_cmode = 'REST' and summa >= (select value::numeric from dbo.sys_values where rid = v_rid and name = 'MIN_SUMMA') $$;
