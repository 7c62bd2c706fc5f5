-- The settings of a desktop widget as dbo.wi_show gives them (087's DesktopTreeAdapter.WiShowAsync, read by
-- WidgetController/LoadOutcome and 049's GzWidget/LoadSettings, GZWidget/LoadOutcome): four result sets, the header
-- (its title), the variant (its link), the data and the selected accounts (caccount). A widget without a variant
-- gives no result set ("Вариант не найден"). The data's columns are named nowhere (the controllers hand the set to
-- the page as is); they are kept as the name/value pairs the desktop gives a widget's parameters (WidgetParams).
create schema if not exists dbo;

create table if not exists dbo.wi_widgets (
    link  integer primary key,
    title varchar(250) not null
);

create table if not exists dbo.wi_variants (
    widget_link integer primary key references dbo.wi_widgets (link),
    link        integer not null
);

create table if not exists dbo.wi_data (
    widget_link integer not null references dbo.wi_widgets (link),
    name        varchar(100) not null,
    value       text,
    primary key (widget_link, name)
);

create table if not exists dbo.wi_accounts (
    widget_link integer not null references dbo.wi_widgets (link),
    caccount    varchar(50) not null,
    primary key (widget_link, caccount)
);

-- The widget v_nlink: header, variant, data, selected accounts.
create or replace function dbo.wi_show(v_nlink text) returns setof refcursor language plpgsql as $$
declare c0 refcursor := 'wi_header'; c1 refcursor := 'wi_variant'; c2 refcursor := 'wi_data'; c3 refcursor := 'wi_accounts';
begin
    if not exists (select 1 from dbo.wi_variants v where v.widget_link::text = v_nlink) then
        return;
    end if;
    open c0 for select w.link, w.title from dbo.wi_widgets w where w.link::text = v_nlink; return next c0;
    open c1 for select v.link from dbo.wi_variants v where v.widget_link::text = v_nlink; return next c1;
    open c2 for select d.name, d.value from dbo.wi_data d where d.widget_link::text = v_nlink order by d.name; return next c2;
    open c3 for select a.caccount from dbo.wi_accounts a where a.widget_link::text = v_nlink order by a.caccount; return next c3;
end $$;
