-- Electronic signing (046): object settings as the settings adapter reads them, the documents
-- offered for signing and the signatures put on them. PostgreSQL.
create schema if not exists dbo;

-- A setting value per object code, property code and user (-1: common to all users).
create table if not exists dbo.sys_obj_settings
(
    obj_code  text    not null,
    prop_code text    not null,
    user_id   integer not null default -1,
    value     text,
    primary key (obj_code, prop_code, user_id)
);

-- The user's own value, else the common one.
create or replace function dbo.get_val(v_cobj text, v_cprop text, v_nuser integer default -1) returns text
language sql stable as $$
    select s.value
    from dbo.sys_obj_settings as s
    where s.obj_code = v_cobj and s.prop_code = v_cprop
      and s.user_id in (-1, coalesce(v_nuser, -1))
    order by s.user_id desc
    limit 1;
$$;

create or replace function dbo.set_val(v_cobj text, v_cprop text, v_value text, v_nuser integer default -1) returns void
language sql as $$
    insert into dbo.sys_obj_settings (obj_code, prop_code, user_id, value)
    values (v_cobj, v_cprop, coalesce(v_nuser, -1), v_value)
    on conflict (obj_code, prop_code, user_id) do update set value = excluded.value;
$$;

-- Documents offered for signing: the text signed (or, for an attached file, its path), the text
-- shown to the signer, and whether the text is an XML document signed by its SignedInfo block.
create table if not exists dbo.sign_documents
(
    obj_code  text    not null,
    link      text    not null,
    data      text,
    view_data text,
    is_xml    boolean not null default false,
    file_path text,
    primary key (obj_code, link)
);

-- Signatures put on the documents.
create table if not exists dbo.sign_signatures
(
    id               serial primary key,
    obj_code         text        not null,
    link             text        not null,
    signature        text        not null,
    signed_info_type integer     not null default 0,
    cert_serial      text,
    hash_alg_oid     text,
    signed_at        timestamptz not null default now()
);
