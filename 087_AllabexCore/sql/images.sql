-- The attached files (images) of documents and where in the file storage each lies (ImagesListAdapter).
create schema if not exists dbo;

create table if not exists dbo.images_list (
    link integer primary key,
    obj_code varchar(50),
    doc_link integer,
    file_name varchar(500),
    file_path varchar(1000) not null
);

create or replace function dbo.images_get_file_paths(v_clinks text) returns table (link text, file_path text) language sql as
$$ select i.link::text, i.file_path::text from dbo.images_list i
   where i.link::text = any (string_to_array(v_clinks, ',')) $$;
