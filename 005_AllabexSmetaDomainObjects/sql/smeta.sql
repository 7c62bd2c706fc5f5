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
