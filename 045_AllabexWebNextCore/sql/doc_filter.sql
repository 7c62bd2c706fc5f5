-- The search of documents (FindDocumentController: GetDocFilterAdapter). The fields the documents of an
-- object are searched by, in order: record (the field's key), its name, type (C text, N number, D date,
-- T time), the operation offered and the dictionary (func, the definition of its dictionary call) when the
-- field's values are chosen from one.
create schema if not exists dbo;

create table if not exists dbo.doc_filter_fields (
    obj_code varchar(100) not null,
    record   varchar(100) not null,
    name     varchar(250) not null,
    type     char(1) not null default 'C',
    oper     varchar(20),
    func     text,
    orders   integer not null default 0,
    primary key (obj_code, record)
);

-- The rows of the search form of the object, with empty values to fill in.
create or replace function dbo.get_doc_filter(v_cobjcode varchar)
returns table (record varchar, obj_code varchar, name varchar, type char(1), oper varchar, text varchar, value_c varchar, value_n numeric, func text)
language sql stable as $$
    select f.record, f.obj_code, f.name, f.type, f.oper, null::varchar, null::varchar, null::numeric, f.func
    from dbo.doc_filter_fields f
    where f.obj_code = v_cobjcode
    order by f.orders, f.record
$$;

grant select on dbo.doc_filter_fields to public;
