-- The structure of documents as UnloadDocStructure/UnloadDocStructure unloads it (087's UnloadDocStructureAdapter):
-- for each object of the links (their codes), its entry of the object registry, its tables and its form's controls as
-- text lines (the rows without a file name), and the source of its procedures as a file each (the name of the
-- procedure with ".sql"). A row with remote_path names a file of the attachments storage instead. Load after
-- 087_AllabexCore/sql/objects.sql; the name is ours (no file names the structure's procedure).
create or replace function dbo.unload_doc_structure(v_clinks text)
    returns table (file_name text, file_data text, remote_path text) language sql as $$
with objects as (
    select o.*, c.n from dbo.sys_objects o
    join unnest(string_to_array(v_clinks, ',')) with ordinality c(code, n) on o.obj_code = trim(c.code)
)
select null, concat_ws(E'\n',
        format('OBJECT %s: %s', o.obj_code, coalesce(o.title, '')),
        format('  close code: %s, unique: %s', coalesce(o.close_code, ''), coalesce(o.close_code_unique, '')),
        format('  procedures: list %s, edit %s, control %s, save %s, finalize %s', coalesce(o.list_proc, '-'), coalesce(o.edit_proc, '-'),
               coalesce(o.control_proc, '-'), coalesce(o.save_proc, '-'), coalesce(o.finalize_proc, '-')),
        (select string_agg(format('  table %s: %s, key %s', t.orders, t.name, coalesce(t.key_field, '')), E'\n' order by t.orders)
         from dbo.sys_object_tables t where t.obj_code = o.obj_code),
        (select string_agg(format('  control %s: %s.%s "%s" %s', c.name, coalesce(c.table_name, ''), coalesce(c.column_name, ''),
                                  coalesce(c.caption, ''), coalesce(c.asptype, '')), E'\n' order by c.orders, c.name)
         from dbo.sys_object_controls c where c.obj_code = o.obj_code)) || E'\n', null
from objects o
union all
select p.proname || '.sql', pg_get_functiondef(p.oid), null
from objects o
cross join lateral unnest(array[o.list_proc, o.edit_proc, o.control_proc, o.save_proc, o.finalize_proc]) f(name)
join pg_proc p on p.oid = to_regproc(f.name)
$$;
