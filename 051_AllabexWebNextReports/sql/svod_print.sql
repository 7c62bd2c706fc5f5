-- Server side of the print service's operations on the checked rows of a summary
-- (Allabex.Reports.DomainObjects.Adapters.SvodPrintAdapter, 051's PrintServiceController).
-- Invented names (no part names them): the tables dbo.svod_operations, dbo.svod_documents,
-- dbo.svod_document_rows and the functions dbo.svod_service_close_operations,
-- dbo.svod_service_generate_documents.
create schema if not exists dbo;

-- The operations of the summaries' rows (by object and link) and whether each is closed.
create table dbo.svod_operations (
    obj_code varchar(100) not null,
    link     integer not null,
    closed   boolean not null default false,
    primary key (obj_code, link)
);

-- The documents generated of the summaries' rows: the head they got (alias and fields) and the rows.
create table dbo.svod_documents (
    link        serial primary key,
    obj_code    varchar(100) not null,
    head_alias  varchar(250),
    head_fields text
);

create table dbo.svod_document_rows (
    doc_link    integer not null references dbo.svod_documents (link),
    source_link integer not null
);

-- Closes the open operations of the rows; gives the links closed.
create function dbo.svod_service_close_operations(p_obj_code varchar, p_links integer[])
returns table (link integer) language sql as $$
    update dbo.svod_operations o set closed = true
     where o.obj_code = p_obj_code and o.link = any(p_links) and not o.closed
    returning o.link;
$$;

-- Generates one document of the rows with the head given; gives its link.
create function dbo.svod_service_generate_documents(p_obj_code varchar, p_head_alias varchar, p_head_fields text, p_links integer[])
returns table (link integer) language plpgsql as $$
declare
    v_link integer;
begin
    insert into dbo.svod_documents (obj_code, head_alias, head_fields) values (p_obj_code, p_head_alias, p_head_fields)
    returning dbo.svod_documents.link into v_link;
    insert into dbo.svod_document_rows (doc_link, source_link) select v_link, unnest(p_links);
    return query select v_link;
end;
$$;
