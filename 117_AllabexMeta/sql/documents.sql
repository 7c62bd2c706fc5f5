-- Sample objects of the desktop client's document list and form (117 DocumentPresenter, the tasks
-- Meta.Document.List/Edit/Edit2/AddRow/Save): the banks (DICTIONARY_BANK, the object of 061's local
-- dictionary node «Банки») and payment orders (DOCUMENTS_PAYMENT) with a link field to a bank and
-- a grid of lines, with their navigator nodes. Needs 087_AllabexCore/sql/objects.sql, toolbar.sql and
-- navigator.sql, and 045_AllabexWebNextCore/sql/login.sql: the nodes go to the users of dbo.sys_users.
create table dbo.banks (
    link serial primary key,
    bic  varchar(9) not null,
    name varchar(250) not null
);

create table dbo.payments (
    link      serial primary key,
    num       varchar(20) not null,
    payee     varchar(250) not null,
    bank_link integer references dbo.banks (link)
);

create table dbo.payment_lines (
    link    serial primary key,
    link_up integer not null references dbo.payments (link) on delete cascade,
    purpose varchar(250),
    amount  numeric(18, 2)
);

-- The lists give the tick of each row (CHECKED) the desktop list's commands read.
create function dbo.bank_list() returns table (link integer, bic varchar, name varchar, "CHECKED" integer) language sql as
$$ select link, bic, name, 0 from dbo.banks order by link $$;

create function dbo.bank_edit(v_link text) returns setof refcursor language plpgsql as
$$ declare c_bank refcursor;
begin
    open c_bank for select link, bic, name from dbo.banks where link = v_link::integer;
    return next c_bank;
end $$;

-- The record's link and its tables as JSON ({"bank": [{"bic": ..., "name": ...}]}); gives the link.
create function dbo.bank_save(v_link text, v_data text) returns text language plpgsql as
$$ begin
    update dbo.banks b set bic = r->>'bic', name = r->>'name'
    from jsonb_array_elements(v_data::jsonb->'bank') r where b.link = v_link::integer;
    return v_link;
end $$;

create function dbo.payment_list() returns table (link integer, num varchar, payee varchar, bank varchar, "CHECKED" integer) language sql as
$$ select p.link, p.num, p.payee, b.name, 0 from dbo.payments p left join dbo.banks b on b.link = p.bank_link order by p.link $$;

create function dbo.payment_edit(v_link text) returns setof refcursor language plpgsql as
$$ declare c_payment refcursor; c_lines refcursor;
begin
    open c_payment for select p.link, p.num, p.payee, p.bank_link, b.name as bank_name
        from dbo.payments p left join dbo.banks b on b.link = p.bank_link where p.link = v_link::integer;
    return next c_payment;
    open c_lines for select link, link_up, purpose, amount from dbo.payment_lines where link_up = v_link::integer order by link;
    return next c_lines;
end $$;

-- Lines with a link of their own are updated, new ones (no link, or a negative one) added.
create function dbo.payment_save(v_link text, v_data text) returns text language plpgsql as
$$ begin
    update dbo.payments p set num = r->>'num', payee = r->>'payee', bank_link = (r->>'bank_link')::integer
    from jsonb_array_elements(v_data::jsonb->'payment') r where p.link = v_link::integer;
    update dbo.payment_lines l set purpose = r->>'purpose', amount = (r->>'amount')::numeric
    from jsonb_array_elements(v_data::jsonb->'lines') r where l.link = (r->>'link')::integer and l.link_up = v_link::integer;
    insert into dbo.payment_lines (link_up, purpose, amount)
    select v_link::integer, r->>'purpose', (r->>'amount')::numeric from jsonb_array_elements(v_data::jsonb->'lines') r
    where coalesce((r->>'link')::integer, 0) <= 0;
    return v_link;
end $$;

insert into dbo.sys_objects (obj_code, title, close_code, list_proc, edit_proc, save_proc) values
    ('DICTIONARY_BANK', 'Банки', 'link', 'dbo.bank_list', 'dbo.bank_edit', 'dbo.bank_save'),
    ('DOCUMENTS_PAYMENT', 'Платёжные поручения', 'link', 'dbo.payment_list', 'dbo.payment_edit', 'dbo.payment_save');

insert into dbo.sys_object_tables (obj_code, orders, name, key_field) values
    ('DICTIONARY_BANK', 1, 'bank', 'link'),
    ('DOCUMENTS_PAYMENT', 1, 'payment', 'link'),
    ('DOCUMENTS_PAYMENT', 2, 'lines', 'link');

insert into dbo.sys_object_controls (obj_code, name, table_name, column_name, caption, asptype, orders, key_column, dict_code, attributes) values
    ('DICTIONARY_BANK', 'bic', 'bank', 'bic', 'БИК', 'text', 1, null, null, 'allowempty=false'),
    ('DICTIONARY_BANK', 'name', 'bank', 'name', 'Наименование', 'text', 2, null, null, 'allowempty=false'),
    ('DOCUMENTS_PAYMENT', 'num', 'payment', 'num', 'Номер', 'text', 1, null, null, 'allowempty=false'),
    ('DOCUMENTS_PAYMENT', 'payee', 'payment', 'payee', 'Получатель', 'text', 2, null, null, 'allowempty=false'),
    ('DOCUMENTS_PAYMENT', 'bank', 'payment', 'bank_name', 'Банк', 'text', 3, 'bank_link', 'DICTIONARY_BANK', null),
    ('DOCUMENTS_PAYMENT', 'lines', 'lines', null, 'Строки', 'grid', 4, null, null, 'allowaddrow=true'),
    ('DOCUMENTS_PAYMENT', 'purpose', 'lines', 'purpose', 'Назначение', 'text', 5, null, null, null),
    ('DOCUMENTS_PAYMENT', 'amount', 'lines', 'amount', 'Сумма', 'number', 6, null, null, null);

insert into dbo.toolbar_buttons (obj_code, code, name, image, plugin_name, orders) values
    ('DICTIONARY_BANK', 'BUTTON_SAVE', 'Сохранить', 'save', 'Meta.Document.Save', 1),
    ('DOCUMENTS_PAYMENT', 'BUTTON_SAVE', 'Сохранить', 'save', 'Meta.Document.Save', 1);

insert into dbo.navigator_nodes (link, code, name, plugin_name, orders) values
    ('doc_bank', 'DICTIONARY_BANK', 'Банки', 'Meta.Document.List', 1),
    ('doc_payment', 'DOCUMENTS_PAYMENT', 'Платёжные поручения', 'Meta.Document.List', 2);

insert into dbo.navigator_access (user_name, link, access)
select u.login, n.link, 1 from dbo.sys_users u, dbo.navigator_nodes n where n.link in ('doc_bank', 'doc_payment');

insert into dbo.banks (bic, name) values ('044525225', 'ПАО Сбербанк'), ('044525593', 'АО Альфа-Банк');
insert into dbo.payments (num, payee, bank_link) values ('1', 'ООО Ромашка', 1), ('2', 'ИП Иванов', 2);
insert into dbo.payment_lines (link_up, purpose, amount) values (1, 'Оплата по счёту 5', 1200.00);
