-- The files attached to records (045's images list: a file's row saved by ImagesList/SaveFileAsDoc and
-- SaveRecords as the object DOCUMENT_MODE_PRIMARY_IMAGE, the files of a record listed by ImagesListProvider).
-- Load after 087_AllabexCore/sql/objects.sql and 087_AllabexCore/sql/images.sql.
alter table dbo.images_list add column if not exists file_size integer, add column if not exists note text,
    add column if not exists orders integer not null default 0;

-- The files of a record of an object (ImagesListAdapter.LoadOutcomeAsync); a row saved without its object
-- (a file's row carries only the record's link) counts for every object.
create or replace function dbo.images_list_get(v_cobjcode text, v_nlink text)
    returns table (link integer, link_up integer, path text, filename text, size integer, note text, orders integer) language sql as
$$ select i.link, i.doc_link, i.file_path::text, i.file_name::text, i.file_size, i.note, i.orders from dbo.images_list i
   where i.doc_link::text = v_nlink and (i.obj_code is null or i.obj_code = v_cobjcode) order by i.orders, i.link $$;

-- A file's row opened for editing: the row of the link, none for a new row (link -1).
create or replace function dbo.images_list_edit(v_link text)
    returns table (link integer, link_up integer, path text, filename text, size integer, note text, orders integer) language sql as
$$ select i.link, i.doc_link, i.file_path::text, i.file_name::text, i.file_size, i.note, i.orders from dbo.images_list i
   where i.link::text = v_link $$;

-- Saves the file's row (the first row of the table "file"): a row whose link is empty or negative is added
-- under a new link; gives the row's link.
create or replace function dbo.images_list_save(v_link text, v_data text) returns text language plpgsql as $$
declare r jsonb := v_data::jsonb->'file'->0; v_new integer;
begin
    if coalesce(v_link, '') = '' or v_link::integer < 0 then
        select coalesce(max(link), 0) + 1 into v_new from dbo.images_list;
        insert into dbo.images_list (link, doc_link, file_path, file_name, file_size, note, orders)
        values (v_new, (r->>'link_up')::integer, r->>'path', r->>'filename', (r->>'size')::integer, r->>'note', coalesce((r->>'orders')::integer, 0));
        return v_new::text;
    end if;
    update dbo.images_list set doc_link = (r->>'link_up')::integer, file_path = r->>'path', file_name = r->>'filename',
        file_size = coalesce((r->>'size')::integer, file_size), note = r->>'note', orders = coalesce((r->>'orders')::integer, 0)
    where link = v_link::integer;
    return v_link;
end $$;

insert into dbo.sys_objects (obj_code, title, close_code, edit_proc, save_proc)
    values ('DOCUMENT_MODE_PRIMARY_IMAGE', 'Файлы документа', 'link', 'dbo.images_list_edit', 'dbo.images_list_save')
    on conflict (obj_code) do nothing;
insert into dbo.sys_object_tables (obj_code, orders, name, key_field) values ('DOCUMENT_MODE_PRIMARY_IMAGE', 1, 'file', 'link')
    on conflict (obj_code, orders) do nothing;
