-- The main menu of the desktop and web clients (MainMenuAdapter): the items of a menu in their
-- order; an item whose parent_code names another item of the menu is in that item's pad. node_style
-- is the name of a UINodeStyle (PopupMenu, SimpleButton, ToggleButton, VerticalSeparator...), mask
-- the item's AccessMask flags, plugin_name the task (command) the item runs.
create schema if not exists dbo;

create table if not exists dbo.main_menu_items (
    menu_code varchar(50) not null,
    code varchar(100) not null,
    parent_code varchar(100),
    name varchar(255),
    image varchar(255),
    hot_key varchar(50),
    node_style varchar(50) not null default 'SimpleButton',
    plugin_name varchar(255),
    plugin_params varchar(1000),
    mask integer not null default 0,
    orders integer not null default 0,
    modify_time timestamp not null default now(),
    primary key (menu_code, code)
);

-- Parents come before their items (by depth, then order), so the client builds the tree in one pass.
create or replace function dbo.main_menu_get(v_cmenucode text)
    returns table (code text, parent_code text, name text, image text, hot_key text, node_style text,
                   plugin_name text, plugin_params text, mask integer, modify_time timestamp) language sql as
$$ with recursive m as (
       select i.*, 0 as depth from dbo.main_menu_items i
       where i.menu_code = v_cmenucode and i.parent_code is null
       union all
       select i.*, m.depth + 1 from dbo.main_menu_items i
       join m on i.menu_code = m.menu_code and i.parent_code = m.code)
   select m.code::text, m.parent_code::text, m.name::text, m.image::text, m.hot_key::text, m.node_style::text,
          m.plugin_name::text, m.plugin_params::text, m.mask, m.modify_time
   from m
   order by m.depth, m.orders, m.code $$;

-- The platform's own menu "smart": the pads and the commands the client's tasks run (Commands).
insert into dbo.main_menu_items (menu_code, code, parent_code, name, node_style, plugin_name, orders) values
    ('smart', 'MENU_PAD_FILE', null, 'Файл', 'PopupMenu', null, 1),
    ('smart', 'MENU_FILE_OPTIONS', 'MENU_PAD_FILE', 'Настройки', 'SimpleButton', 'Core.Options', 1),
    ('smart', 'MENU_FILE_EXIT', 'MENU_PAD_FILE', 'Выход', 'SimpleButtonEndGroup', 'Core.ExitApp', 2),
    ('smart', 'MENU_PAD_WINDOWS', null, 'Окна', 'PopupMenu', null, 2),
    ('smart', 'MENU_WINDOWS_CASCADE', 'MENU_PAD_WINDOWS', 'Каскад', 'SimpleButton', 'Core.WinCascade', 1),
    ('smart', 'MENU_WINDOWS_MOSAIC', 'MENU_PAD_WINDOWS', 'Мозаика', 'SimpleButton', 'Core.WinMosaic', 2),
    ('smart', 'MENU_WINDOWS_TABS', 'MENU_PAD_WINDOWS', 'Вкладки', 'ToggleButton', 'Core.WinTabsEnable', 3),
    ('smart', 'MENU_WINDOWS_CLOSE_ALL', 'MENU_PAD_WINDOWS', 'Закрыть все', 'SimpleButton', 'Core.WinCloseAll', 4),
    ('smart', 'MENU_PAD_HELP', null, 'Справка', 'PopupMenu', null, 3),
    ('smart', 'MENU_HELP_HELP', 'MENU_PAD_HELP', 'Справка', 'SimpleButton', 'Core.Help', 1),
    ('smart', 'MENU_HELP_LOG', 'MENU_PAD_HELP', 'Журнал ошибок', 'SimpleButton', 'Core.ShowLogPlugin', 2),
    ('smart', 'MENU_HELP_UPDATE', 'MENU_PAD_HELP', 'Проверить наличие обновлений', 'SimpleButton', 'Core.UpdatePlugin', 3)
on conflict do nothing;
