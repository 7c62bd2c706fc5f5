-- Analytic signs of documents (AnalyticSignController: AnalyticSignsModel). The signs an object's
-- documents may be given (dbo.analytic_signs), and the signs each document has with the note of their
-- setting (dbo.document_analytic_signs).
create schema if not exists dbo;

create table if not exists dbo.analytic_signs (
    obj_code varchar(100) not null,
    code     varchar(100) not null,
    name     varchar(250) not null,
    orders   integer not null default 0,
    primary key (obj_code, code)
);

create table if not exists dbo.document_analytic_signs (
    obj_code  varchar(100) not null,
    link      varchar(100) not null,
    sign_code varchar(100) not null,
    note      text,
    set_by    varchar(100) not null default current_user,
    set_at    timestamp not null default now(),
    primary key (obj_code, link, sign_code),
    foreign key (obj_code, sign_code) references dbo.analytic_signs (obj_code, code)
);

-- The signs of the object: how many of the documents v_clinks (comma-separated; null: none) have
-- each, and the note of its last setting on them.
create or replace function dbo.analytic_signs_get(v_cobjcode varchar, v_clinks varchar)
returns table (code varchar, name varchar, docs integer, note text)
language sql stable as $$
    select s.code, s.name,
           (select count(*)::integer from dbo.document_analytic_signs d
            where d.obj_code = s.obj_code and d.sign_code = s.code and d.link = any (string_to_array(v_clinks, ','))),
           (select d.note from dbo.document_analytic_signs d
            where d.obj_code = s.obj_code and d.sign_code = s.code and d.link = any (string_to_array(v_clinks, ','))
            order by d.set_at desc limit 1)
    from dbo.analytic_signs s
    where s.obj_code = v_cobjcode
    order by s.orders, s.code
$$;

-- Sets the signs v_csigns (comma-separated) of the document: mode 0 gives it exactly these signs, 1
-- adds them, 2 takes them away; changed: how many of its signs were added or taken.
create or replace function dbo.analytic_signs_set(v_cobjcode varchar, v_clink varchar, v_nmode integer, v_csigns varchar, v_cnote varchar)
returns table (changed integer)
language plpgsql as $$
declare
    v_signs varchar[] := coalesce(string_to_array(nullif(v_csigns, ''), ','), '{}');
    v_removed integer := 0;
    v_added integer := 0;
begin
    if v_nmode in (0, 2) then
        delete from dbo.document_analytic_signs d
        where d.obj_code = v_cobjcode and d.link = v_clink
          and ((v_nmode = 0 and not d.sign_code = any (v_signs)) or (v_nmode = 2 and d.sign_code = any (v_signs)));
        get diagnostics v_removed = row_count;
    end if;
    if v_nmode in (0, 1) then
        insert into dbo.document_analytic_signs (obj_code, link, sign_code, note)
        select v_cobjcode, v_clink, s, v_cnote from unnest(v_signs) s
        on conflict (obj_code, link, sign_code) do nothing;
        get diagnostics v_added = row_count;
    end if;
    return query select v_removed + v_added;
end
$$;

grant select on dbo.analytic_signs to public;
grant select, insert, delete on dbo.document_analytic_signs to public;
