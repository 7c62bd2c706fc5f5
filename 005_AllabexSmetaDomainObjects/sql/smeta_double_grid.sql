-- Plainest PostgreSQL form of the visual schema the double grid (SmetaDoubleGridAdapter.SaveVisualSchema) saves.
-- The adapter stages the grid's schema rows (link_up, code, orders, visible, upd) in the session's temp table
-- visualSchema and calls x_save_templates_ap (the code's name) with the link; the table is invented here: the rows
-- sent replace those kept for the link, as sent, and the schema kept is the result.
create schema if not exists dbo;

create table dbo.templates_ap_visual_schema (link int not null, link_up int, code varchar(20) not null, orders int,
  visible boolean, upd int);

create function dbo.x_save_templates_ap(v_nlink int)
returns table (link_up int, code varchar, orders int, visible boolean, upd int)
language plpgsql as $$ begin
  delete from dbo.templates_ap_visual_schema s where s.link = v_nlink;
  insert into dbo.templates_ap_visual_schema select v_nlink, t.link_up, t.code, t.orders, t.visible, t.upd from visualschema t;
  return query select s.link_up, s.code, s.orders, s.visible, s.upd from dbo.templates_ap_visual_schema s
    where s.link = v_nlink order by s.orders, s.code;
end $$;
