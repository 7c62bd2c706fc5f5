-- Drafts of documents (ServiceDocumentController.BatchCopyToDraft: DraftDocumentModel). A draft is a
-- copy of a document of an object kept apart from the object's documents until it is worked on: its
-- own link, the object code and link of the document it was copied from, who made it and when.
create schema if not exists dbo;

create table if not exists dbo.document_drafts (
    link        serial primary key,
    obj_code    varchar(100) not null,
    source_link varchar(100) not null,
    created_by  varchar(100) not null default current_user,
    created_at  timestamp not null default now()
);

-- Copies the document v_clink of the object v_cobjcode to the draft v_cdraftlink (a new draft when
-- null); the draft's link.
create or replace function dbo.draft_copy_document(v_cobjcode varchar, v_clink varchar, v_cdraftlink varchar)
returns table (link integer)
language plpgsql as $$
begin
    if v_cdraftlink is null then
        return query insert into dbo.document_drafts (obj_code, source_link) values (v_cobjcode, v_clink) returning document_drafts.link;
    else
        return query update dbo.document_drafts d set obj_code = v_cobjcode, source_link = v_clink, created_by = current_user, created_at = now()
            where d.link = v_cdraftlink::integer returning d.link;
    end if;
end
$$;

grant select, insert, update, delete on dbo.document_drafts to public;
grant usage on sequence dbo.document_drafts_link_seq to public;
