-- The sources of the combo boxes of documents (SetComboSourceController: SetComboSourceAdapter). The
-- items of a combo box of a document's field: their value and text, in order, for a mode of the action
-- and the value of another field they depend on (null: for any).
create schema if not exists dbo;

create table if not exists dbo.combo_sources (
    doc_code   varchar(100) not null,
    field_name varchar(100) not null,
    mode       varchar(100) not null default '',
    depends_on varchar(250),
    value      varchar(250) not null,
    text       varchar(250) not null,
    orders     integer not null default 0
);

-- The items of the combo box v_cfieldname of the document v_cdoccode for the mode (any when null) and
-- the value they depend on.
create or replace function dbo.set_combo_source(v_cdoccode varchar, v_cfieldname varchar, v_cmode varchar, v_cvalue varchar)
returns table (value varchar, text varchar)
language sql stable as $$
    select c.value, c.text
    from dbo.combo_sources c
    where c.doc_code = v_cdoccode and c.field_name = v_cfieldname
      and (v_cmode is null or c.mode = v_cmode)
      and (c.depends_on is null or c.depends_on = v_cvalue)
    order by c.orders, c.text
$$;

grant select on dbo.combo_sources to public;
