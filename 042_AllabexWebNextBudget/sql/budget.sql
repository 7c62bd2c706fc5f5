-- Budget schema of the application database (PostgreSQL): the tables the budget adapters
-- (Allabex.Budget.DomainObjects.Adapters, 107_AllabexBudget) read and write and the procedures they
-- call. Load 087_AllabexCore/sql/objects.sql first: the budget objects are registered there.
-- Procedure arguments are named v_*; several links are passed as one text, joined with commas.
create schema if not exists budget;

-- Settings of the budget module (code -> value).
create table budget.settings (
    code  varchar(50) primary key,
    value varchar(250)
);

create function budget.setting_get(v_code text) returns text language sql as
$$ select value from budget.settings where code = v_code $$;

create function budget.setting_save(v_code text, v_value text) returns integer language sql as
$$ insert into budget.settings (code, value) values (v_code, v_value)
   on conflict (code) do update set value = excluded.value;
   select 1 $$;

-- Links joined with commas as a set of integers (empty parts skipped).
create function budget.split_links(v_links text) returns setof integer language sql immutable as
$$ select trim(part)::integer from unnest(string_to_array(coalesce(v_links, ''), ',')) part where trim(part) <> '' $$;

---------------------------------------------------------------------------------------------------
-- Budgets, their accounts and the users' access to them
---------------------------------------------------------------------------------------------------
create table budget.budgets (
    link    integer primary key,
    link_up integer references budget.budgets (link),
    code    varchar(20) not null,
    name    varchar(250) not null
);

create table budget.user_budgets (
    user_id     integer not null,
    budget_link integer not null references budget.budgets (link),
    primary key (user_id, budget_link)
);

create table budget.account_modes (
    mode integer primary key,
    name varchar(100) not null
);

-- Budget (personal) accounts; handler is who handles the account.
create table budget.accounts (
    link        integer primary key,
    budget_link integer not null references budget.budgets (link),
    account     varchar(20) not null,
    name        varchar(250),
    handler     varchar(100),
    mode        integer not null default 0 references budget.account_modes (mode)
);

-- Synthetic (balance) accounts chosen for users, per object.
create table budget.user_baccounts (
    user_id  integer not null,
    baccount varchar(20) not null,
    obj_code varchar(100) not null,
    primary key (user_id, baccount, obj_code)
);

create function budget.budgets_select(v_user_id integer)
    returns table (link integer, link_up integer, code varchar, name varchar, checked boolean) language sql as
$$ select b.link, b.link_up, b.code, b.name, exists (select 1 from budget.user_budgets u where u.user_id = v_user_id and u.budget_link = b.link)
   from budget.budgets b order by b.code $$;

create function budget.user_budgets_save(v_user_id integer, v_links text) returns integer language plpgsql as
$$ declare v_count integer;
begin
    delete from budget.user_budgets where user_id = v_user_id;
    insert into budget.user_budgets (user_id, budget_link) select distinct v_user_id, l from budget.split_links(v_links) l;
    get diagnostics v_count = row_count;
    return v_count;
end $$;

create function budget.budget_hierarchy_select()
    returns table (kind char(1), link integer, link_up integer, code varchar, name varchar, handler varchar) language sql as
$$ select 'B'::char(1), b.link, b.link_up, b.code, b.name, null::varchar from budget.budgets b
   union all
   select 'A'::char(1), a.link, a.budget_link, a.account, a.name, a.handler from budget.accounts a
   order by 1 desc, 4 $$;

create function budget.account_handler_reset(v_account integer) returns integer language plpgsql as
$$ declare v_count integer;
begin
    update budget.accounts set handler = null where link = v_account;
    get diagnostics v_count = row_count;
    return v_count;
end $$;

create function budget.budget_account_edit(v_link text) returns setof refcursor language plpgsql as
$$ declare c_account refcursor; c_modes refcursor;
begin
    open c_account for
        select a.link, a.account, a.name, a.mode, b.name as budget
        from budget.accounts a join budget.budgets b on b.link = a.budget_link where a.link = v_link::integer;
    return next c_account;
    open c_modes for select mode, name from budget.account_modes order by mode;
    return next c_modes;
end $$;

create function budget.user_baccounts_save(v_users text, v_ins text, v_del text, v_obj_code text) returns integer language plpgsql as
$$ declare v_count integer; v_deleted integer;
begin
    delete from budget.user_baccounts ub
    where ub.user_id in (select budget.split_links(v_users)) and ub.obj_code = v_obj_code
      and ub.baccount in (select trim(p) from unnest(string_to_array(coalesce(v_del, ''), ',')) p);
    get diagnostics v_deleted = row_count;
    insert into budget.user_baccounts (user_id, baccount, obj_code)
    select u, trim(p), v_obj_code
    from budget.split_links(v_users) u cross join unnest(string_to_array(coalesce(v_ins, ''), ',')) p
    where trim(p) <> ''
    on conflict do nothing;
    get diagnostics v_count = row_count;
    return v_count + v_deleted;
end $$;

---------------------------------------------------------------------------------------------------
-- Departments panel
---------------------------------------------------------------------------------------------------
create table budget.departments (
    link integer primary key,
    name varchar(250) not null
);

create table budget.user_departments (
    user_id         integer not null,
    department_link integer not null references budget.departments (link),
    state           integer not null default 1,
    primary key (user_id, department_link)
);

create function budget.departments_select(v_user_id integer)
    returns table (link integer, name varchar, state integer) language sql as
$$ select d.link, d.name, coalesce(u.state, 0)
   from budget.departments d left join budget.user_departments u on u.department_link = d.link and u.user_id = v_user_id
   order by d.name $$;

create function budget.user_department_state_save(v_user_id integer, v_link text, v_state integer) returns integer language sql as
$$ insert into budget.user_departments (user_id, department_link, state) values (v_user_id, v_link::integer, v_state)
   on conflict (user_id, department_link) do update set state = excluded.state;
   select 1 $$;

create function budget.user_departments_save(v_user_id integer, v_links text) returns integer language plpgsql as
$$ declare v_count integer;
begin
    delete from budget.user_departments where user_id = v_user_id;
    insert into budget.user_departments (user_id, department_link, state) select distinct v_user_id, l, 1 from budget.split_links(v_links) l;
    get diagnostics v_count = row_count;
    return v_count;
end $$;

---------------------------------------------------------------------------------------------------
-- Budget classification codes (KBK) with the budget schedule (br_sum) and the limits of budget
-- obligations (lbo_sum)
---------------------------------------------------------------------------------------------------
create table budget.kbk (
    link        integer primary key,
    budget_link integer not null references budget.budgets (link),
    kvsr        varchar(3),
    kfsr        varchar(4),
    kcsr        varchar(10),
    kvr         varchar(3),
    kosgu       varchar(3),
    name        varchar(250),
    br_sum      numeric(18, 2) not null default 0,
    lbo_sum     numeric(18, 2) not null default 0
);

create function budget.kbk_select(v_budget_link integer, v_kvsr text, v_kfsr text, v_kcsr text, v_kvr text, v_kosgu text)
    returns table (link integer, budget_link integer, kvsr varchar, kfsr varchar, kcsr varchar, kvr varchar, kosgu varchar, name varchar) language sql as
$$ select k.link, k.budget_link, k.kvsr, k.kfsr, k.kcsr, k.kvr, k.kosgu, k.name from budget.kbk k
   where (v_budget_link is null or k.budget_link = v_budget_link)
     and (v_kvsr is null or k.kvsr = v_kvsr) and (v_kfsr is null or k.kfsr = v_kfsr) and (v_kcsr is null or k.kcsr = v_kcsr)
     and (v_kvr is null or k.kvr = v_kvr) and (v_kosgu is null or k.kosgu = v_kosgu)
   order by k.kvsr, k.kfsr, k.kcsr, k.kvr, k.kosgu $$;

create function budget.kbk_sums(v_budget_link integer, v_kvsr text, v_kfsr text, v_kcsr text, v_kvr text, v_kosgu text)
    returns table (br_sum numeric, lbo_sum numeric, rest numeric) language sql as
$$ select coalesce(sum(k.br_sum), 0), coalesce(sum(k.lbo_sum), 0), coalesce(sum(k.br_sum - k.lbo_sum), 0) from budget.kbk k
   where (v_budget_link is null or k.budget_link = v_budget_link)
     and (v_kvsr is null or k.kvsr = v_kvsr) and (v_kfsr is null or k.kfsr = v_kfsr) and (v_kcsr is null or k.kcsr = v_kcsr)
     and (v_kvr is null or k.kvr = v_kvr) and (v_kosgu is null or k.kosgu = v_kosgu) $$;

---------------------------------------------------------------------------------------------------
-- Documents, their numbers, territory codes and templates
---------------------------------------------------------------------------------------------------
create table budget.documents (
    link       integer primary key,
    obj_code   varchar(100) not null,
    doc_number varchar(50),
    doc_date   date,
    amount     numeric(18, 2),
    payer      varchar(250),
    payee      varchar(250),
    note       varchar(500),
    okato      varchar(11)
);

create table budget.document_templates (
    link integer primary key,
    name varchar(250) not null
);

create function budget.doc_number_save(v_obj_code text, v_link text, v_doc_number text) returns integer language plpgsql as
$$ declare v_count integer;
begin
    update budget.documents set doc_number = v_doc_number where obj_code = v_obj_code and link = v_link::integer;
    get diagnostics v_count = row_count;
    return v_count;
end $$;

create function budget.document_template_name(v_link text) returns varchar language sql as
$$ select name from budget.document_templates where link = v_link::integer $$;

create function budget.documents_okato(v_links text) returns table (link integer, okato varchar) language sql as
$$ select d.link, d.okato from budget.documents d where d.link in (select budget.split_links(v_links)) order by d.link $$;

---------------------------------------------------------------------------------------------------
-- Additional properties (extra details) of records
---------------------------------------------------------------------------------------------------
create table budget.add_props_schema (
    obj_code varchar(100) not null,
    name     varchar(100) not null,
    caption  varchar(250),
    asptype  varchar(50),
    orders   integer not null default 0,
    primary key (obj_code, name)
);

-- The values a property takes from its list.
create table budget.add_props_lists (
    obj_code varchar(100) not null,
    name     varchar(100) not null,
    value    varchar(250) not null
);

create table budget.add_props_values (
    obj_code varchar(100) not null,
    link     integer not null,
    name     varchar(100) not null,
    value    varchar(250),
    primary key (obj_code, link, name)
);

create function budget.add_props_schema(v_obj_code text) returns setof refcursor language plpgsql as
$$ declare c_controls refcursor; c_lists refcursor;
begin
    open c_controls for
        select s.name, 'add_props'::varchar as table_name, s.name as column_name, s.caption, s.asptype, null::integer as field_alias, s.orders
        from budget.add_props_schema s where s.obj_code = v_obj_code order by s.orders;
    return next c_controls;
    open c_lists for select l.name, l.value from budget.add_props_lists l where l.obj_code = v_obj_code order by l.name, l.value;
    return next c_lists;
end $$;

create function budget.add_attr_set(v_obj_code text, v_links text, v_name text, v_value text)
    returns table (link integer, name varchar, value varchar) language plpgsql as
$$ #variable_conflict use_column
begin
    insert into budget.add_props_values (obj_code, link, name, value)
    select v_obj_code, l, v_name, v_value from budget.split_links(v_links) l
    on conflict (obj_code, link, name) do update set value = excluded.value;
    return query select v.link, v.name, v.value from budget.add_props_values v
        where v.obj_code = v_obj_code and v.name = v_name and v.link in (select budget.split_links(v_links)) order by v.link;
end $$;

---------------------------------------------------------------------------------------------------
-- Locked (closed) days; user 0 is the common lock, other users are exceptions for one user
---------------------------------------------------------------------------------------------------
create table budget.locked_days (
    obj_code varchar(100) not null default '',
    link     integer not null references budget.accounts (link),
    day      date not null,
    user_id  integer not null default 0,
    locked   boolean not null,
    mode     varchar(20),
    levels   integer,
    primary key (obj_code, link, day, user_id)
);

create function budget.locked_day_accounts(v_obj_code text, v_day timestamp)
    returns table (link integer, account varchar, name varchar, budget varchar, locked boolean, mode varchar) language sql as
$$ select a.link, a.account, a.name, b.name, coalesce(d.locked, false), d.mode
   from budget.accounts a join budget.budgets b on b.link = a.budget_link
   left join budget.locked_days d on d.link = a.link and d.obj_code = v_obj_code and d.day = v_day::date and d.user_id = 0
   order by a.account $$;

create function budget.locked_days_select(v_link text, v_obj_code text, v_date_begin timestamp, v_date_end timestamp)
    returns table (day date, locked boolean, mode varchar) language sql as
$$ select d.day, d.locked, d.mode from budget.locked_days d
   where d.link = v_link::integer and d.obj_code = v_obj_code and d.user_id = 0 and d.day between v_date_begin::date and v_date_end::date
   order by d.day $$;

-- Locks or unlocks a day; 1 when the day changes (or would change, with check_only). Without
-- overwrite a day that already has a lock keeps it.
create function budget.locked_day_save(v_check_only boolean, v_overwrite boolean, v_link text, v_obj_code text, v_day timestamp,
    v_user_id integer, v_locked boolean, v_mode text, v_levels integer) returns integer language plpgsql as
$$ declare v_current boolean;
begin
    select d.locked into v_current from budget.locked_days d
    where d.obj_code = v_obj_code and d.link = v_link::integer and d.day = v_day::date and d.user_id = v_user_id;
    if found and (not v_overwrite or v_current = v_locked) then
        return 0;
    end if;
    if not found and not v_locked and v_user_id = 0 then
        return 0;
    end if;
    if not v_check_only then
        insert into budget.locked_days (obj_code, link, day, user_id, locked, mode, levels)
        values (v_obj_code, v_link::integer, v_day::date, v_user_id, v_locked, v_mode, v_levels)
        on conflict (obj_code, link, day, user_id) do update set locked = excluded.locked, mode = excluded.mode, levels = excluded.levels;
    end if;
    return 1;
end $$;

create function budget.locked_day_users(v_link text, v_obj_code text, v_day timestamp)
    returns table (user_id integer, name varchar, opened boolean) language sql as
$$ select u.link, u.name, exists (select 1 from budget.locked_days d where d.link = v_link::integer and d.obj_code = v_obj_code
                                   and d.day = v_day::date and d.user_id = u.link and not d.locked)
   from dbo.users u where not u.is_group order by u.name $$;

-- The day of the account becomes opened for exactly the users given; the number of users changed.
create function budget.locked_day_users_save(v_check_only boolean, v_link text, v_obj_code text, v_day timestamp, v_mode text, v_users text)
    returns integer language plpgsql as
$$ declare v_count integer;
begin
    select count(*) into v_count from (
        (select d.user_id from budget.locked_days d where d.link = v_link::integer and d.obj_code = v_obj_code and d.day = v_day::date
            and d.user_id <> 0 and not d.locked
         except select budget.split_links(v_users))
        union all
        (select budget.split_links(v_users)
         except select d.user_id from budget.locked_days d where d.link = v_link::integer and d.obj_code = v_obj_code and d.day = v_day::date
            and d.user_id <> 0 and not d.locked)) changed;
    if not v_check_only then
        delete from budget.locked_days d where d.link = v_link::integer and d.obj_code = v_obj_code and d.day = v_day::date and d.user_id <> 0;
        insert into budget.locked_days (obj_code, link, day, user_id, locked, mode)
        select distinct v_obj_code, v_link::integer, v_day::date, u, false, v_mode from budget.split_links(v_users) u;
    end if;
    return v_count;
end $$;

create function budget.ldr_settings_select() returns table (enabled boolean, accounts_without_locks integer) language sql as
$$ select coalesce(budget.setting_get('LDR'), '0') = '1',
          (select count(*)::integer from budget.accounts a where not exists (select 1 from budget.locked_days d where d.link = a.link)) $$;

---------------------------------------------------------------------------------------------------
-- Level isolation of the documents of an object
---------------------------------------------------------------------------------------------------
create table budget.level_isolation (
    obj_code varchar(100) not null,
    day      date not null,
    level    integer not null,
    primary key (obj_code, day)
);

create function budget.level_isolation_select(v_obj_code text) returns table (day date, level integer) language sql as
$$ select l.day, l.level from budget.level_isolation l where l.obj_code = v_obj_code order by l.day $$;

create function budget.level_isolation_save(v_obj_code text, v_day timestamp, v_locked boolean, v_level integer) returns integer language plpgsql as
$$ begin
    if v_locked then
        insert into budget.level_isolation (obj_code, day, level) values (v_obj_code, v_day::date, v_level)
        on conflict (obj_code, day) do update set level = excluded.level;
    else
        delete from budget.level_isolation where obj_code = v_obj_code and day = v_day::date;
    end if;
    return 1;
end $$;

---------------------------------------------------------------------------------------------------
-- Templates and data primitives of the text parser
---------------------------------------------------------------------------------------------------
create table budget.regexp_templates (
    link     integer primary key,
    name     varchar(100) not null,
    template varchar(1000) not null,
    orders   integer not null default 0
);

create table budget.regexp_primitives (
    link    integer primary key,
    name    varchar(100) not null unique,
    pattern varchar(1000) not null
);

create function budget.regexp_select() returns setof refcursor language plpgsql as
$$ declare c_templates refcursor; c_primitives refcursor;
begin
    open c_templates for select link, name, template, orders from budget.regexp_templates order by orders, link;
    return next c_templates;
    open c_primitives for select link, name, pattern from budget.regexp_primitives order by name;
    return next c_primitives;
end $$;

create function budget.regexp_template_order_save(v_link integer, v_orders integer) returns integer language plpgsql as
$$ declare v_count integer;
begin
    update budget.regexp_templates set orders = v_orders where link = v_link;
    get diagnostics v_count = row_count;
    return v_count;
end $$;

---------------------------------------------------------------------------------------------------
-- Correspondents and accounts the users may use, with their rights
---------------------------------------------------------------------------------------------------
create table budget.corrs (
    link integer primary key,
    name varchar(250) not null,
    inn  varchar(12)
);

create table budget.user_corr_rights (
    user_id   integer not null,
    corr_link integer not null references budget.corrs (link),
    ins       boolean not null default false,
    sel       boolean not null default false,
    adm       boolean not null default false,
    primary key (user_id, corr_link)
);

create table budget.user_account_rights (
    user_id      integer not null,
    account_link integer not null references budget.accounts (link),
    ins          boolean not null default false,
    sel          boolean not null default false,
    adm          boolean not null default false,
    primary key (user_id, account_link)
);

create function budget.user_corr_rights_select(v_user_id integer)
    returns table (link integer, name varchar, inn varchar, ins boolean, sel boolean, adm boolean) language sql as
$$ select c.link, c.name, c.inn, coalesce(r.ins, false), coalesce(r.sel, false), coalesce(r.adm, false)
   from budget.corrs c left join budget.user_corr_rights r on r.corr_link = c.link and r.user_id = v_user_id order by c.name $$;

create function budget.user_account_rights_select(v_user_id integer)
    returns table (link integer, account varchar, name varchar, ins boolean, sel boolean, adm boolean) language sql as
$$ select a.link, a.account, a.name, coalesce(r.ins, false), coalesce(r.sel, false), coalesce(r.adm, false)
   from budget.accounts a left join budget.user_account_rights r on r.account_link = a.link and r.user_id = v_user_id order by a.account $$;

create function budget.user_corr_rights_save(v_user_id integer, v_ins text, v_sel text, v_adm text) returns integer language plpgsql as
$$ declare v_count integer;
begin
    delete from budget.user_corr_rights where user_id = v_user_id;
    insert into budget.user_corr_rights (user_id, corr_link, ins, sel, adm)
    select v_user_id, l, l in (select budget.split_links(v_ins)), l in (select budget.split_links(v_sel)), l in (select budget.split_links(v_adm))
    from (select budget.split_links(v_ins) union select budget.split_links(v_sel) union select budget.split_links(v_adm)) links (l);
    get diagnostics v_count = row_count;
    return v_count;
end $$;

create function budget.user_account_rights_save(v_user_id integer, v_ins text, v_sel text, v_adm text) returns integer language plpgsql as
$$ declare v_count integer;
begin
    delete from budget.user_account_rights where user_id = v_user_id;
    insert into budget.user_account_rights (user_id, account_link, ins, sel, adm)
    select v_user_id, l, l in (select budget.split_links(v_ins)), l in (select budget.split_links(v_sel)), l in (select budget.split_links(v_adm))
    from (select budget.split_links(v_ins) union select budget.split_links(v_sel) union select budget.split_links(v_adm)) links (l);
    get diagnostics v_count = row_count;
    return v_count;
end $$;

---------------------------------------------------------------------------------------------------
-- Correspondence selections (otbor): synthetic accounts of the debit (D) and credit (C) sides and
-- revenue accounts of the fund managers (R)
---------------------------------------------------------------------------------------------------
create table budget.corr_selection_lines (
    num   integer not null,
    kind  char(1) not null check (kind in ('D', 'C', 'R')),
    value varchar(20) not null,
    primary key (num, kind, value)
);

create function budget.corr_selection_lines_select(v_num integer) returns table (kind char(1), value varchar) language sql as
$$ select l.kind, l.value from budget.corr_selection_lines l where l.num = v_num order by l.kind, l.value $$;

create function budget.corr_selection_export(v_num integer) returns table (line text) language sql as
$$ select l.kind || ' ' || l.value from budget.corr_selection_lines l where l.num = v_num order by l.kind, l.value $$;

create function budget.corr_selection_line_set(v_num integer, v_kind text, v_value text, v_checked boolean)
    returns table (kind char(1), value varchar) language plpgsql as
$$ #variable_conflict use_column
begin
    if v_checked then
        insert into budget.corr_selection_lines (num, kind, value) values (v_num, v_kind, v_value) on conflict do nothing;
    else
        delete from budget.corr_selection_lines l where l.num = v_num and l.kind = v_kind and l.value = v_value;
    end if;
    return query select l.kind, l.value from budget.corr_selection_lines l where l.num = v_num and l.kind = v_kind order by l.value;
end $$;

---------------------------------------------------------------------------------------------------
-- Images of primary payment documents
---------------------------------------------------------------------------------------------------
create table budget.primary_images (
    link       integer primary key references budget.documents (link),
    ccorr1     varchar(20),
    corr_n1    varchar(250),
    ccorr2     varchar(20),
    corr_n2    varchar(250),
    note1      varchar(500),
    pay_stack  varchar(2),
    cppu1      varchar(9),
    cppu2      varchar(9),
    paycincome varchar(20),
    paycate    varchar(11),
    payreason  varchar(2),
    payperiod  varchar(10),
    payincnumb varchar(15),
    payincdate varchar(10),
    payinctype varchar(2),
    paystatus  varchar(2),
    pay_type   varchar(10)
);

create function budget.primary_image_select(v_link text)
    returns table (link integer, doc_number varchar, doc_date date, amount numeric, ccorr1 varchar, corr_n1 varchar, ccorr2 varchar,
                   corr_n2 varchar, note1 varchar, pay_stack varchar, cppu1 varchar, cppu2 varchar, paycincome varchar, paycate varchar,
                   payreason varchar, payperiod varchar, payincnumb varchar, payincdate varchar, payinctype varchar, paystatus varchar,
                   pay_type varchar) language sql as
$$ select p.link, d.doc_number, d.doc_date, d.amount, p.ccorr1, p.corr_n1, p.ccorr2, p.corr_n2, p.note1, p.pay_stack, p.cppu1, p.cppu2,
          p.paycincome, p.paycate, p.payreason, p.payperiod, p.payincnumb, p.payincdate, p.payinctype, p.paystatus, p.pay_type
   from budget.primary_images p join budget.documents d on d.link = p.link where p.link = v_link::integer $$;

-- Forms the image from the document (payer, payee, purpose, territory code); 0 when there is no
-- such document of the object.
create function budget.primary_image_form(v_obj_code text, v_link text) returns integer language plpgsql as
$$ declare v_count integer;
begin
    insert into budget.primary_images (link, corr_n1, corr_n2, note1, paycate)
    select d.link, d.payer, d.payee, d.note, d.okato from budget.documents d where d.link = v_link::integer and d.obj_code = v_obj_code
    on conflict (link) do update set corr_n1 = excluded.corr_n1, corr_n2 = excluded.corr_n2, note1 = excluded.note1, paycate = excluded.paycate;
    get diagnostics v_count = row_count;
    return v_count;
end $$;

create function budget.primary_image_save(v_link text, v_ccorr1 text, v_corr_n1 text, v_ccorr2 text, v_corr_n2 text, v_note1 text,
    v_pay_stack text, v_cppu1 text, v_cppu2 text, v_paycincome text, v_paycate text, v_payreason text, v_payperiod text, v_payincnumb text,
    v_payincdate text, v_payinctype text, v_paystatus text, v_pay_type text) returns integer language plpgsql as
$$ declare v_count integer;
begin
    update budget.primary_images set ccorr1 = v_ccorr1, corr_n1 = v_corr_n1, ccorr2 = v_ccorr2, corr_n2 = v_corr_n2, note1 = v_note1,
        pay_stack = v_pay_stack, cppu1 = v_cppu1, cppu2 = v_cppu2, paycincome = v_paycincome, paycate = v_paycate, payreason = v_payreason,
        payperiod = v_payperiod, payincnumb = v_payincnumb, payincdate = v_payincdate, payinctype = v_payinctype, paystatus = v_paystatus,
        pay_type = v_pay_type
    where link = v_link::integer;
    get diagnostics v_count = row_count;
    return v_count;
end $$;

---------------------------------------------------------------------------------------------------
-- Funds
---------------------------------------------------------------------------------------------------
create table budget.fonds (
    link integer primary key,
    name varchar(250) not null
);

create table budget.user_fonds (
    user_id   integer primary key,
    fond_link integer not null references budget.fonds (link)
);

create function budget.fonds_list() returns table (link integer, name varchar) language sql as
$$ select f.link, f.name from budget.fonds f order by f.name $$;

create function budget.fonds_state(v_user_id integer) returns table (fonds_count integer, link integer) language sql as
$$ select (select count(*)::integer from budget.fonds), (select u.fond_link from budget.user_fonds u where u.user_id = v_user_id) $$;

create function budget.user_fond_save(v_user_id integer, v_link integer) returns integer language plpgsql as
$$ begin
    delete from budget.user_fonds where user_id = v_user_id;
    if v_link is not null then
        insert into budget.user_fonds (user_id, fond_link) values (v_user_id, v_link);
    end if;
    return 1;
end $$;

---------------------------------------------------------------------------------------------------
-- Bankruptcy cases of organizations
---------------------------------------------------------------------------------------------------
create table budget.bankruptcy (
    inn         varchar(12) not null,
    name        varchar(250) not null,
    case_number varchar(50) not null,
    stage       varchar(100),
    date_begin  date,
    date_end    date,
    primary key (inn, case_number)
);

create function budget.bankruptcy_select(v_inn text, v_current_only boolean)
    returns table (name varchar, case_number varchar, stage varchar, date_begin date, date_end date) language sql as
$$ select b.name, b.case_number, b.stage, b.date_begin, b.date_end from budget.bankruptcy b
   where b.inn = v_inn and (not v_current_only or b.date_end is null or b.date_end >= current_date)
   order by b.date_begin $$;

---------------------------------------------------------------------------------------------------
-- General control rules of the document automat
---------------------------------------------------------------------------------------------------
create table budget.automat_ctrl (
    code   varchar(50) primary key,
    name   varchar(250) not null,
    active boolean not null default true
);

create function budget.automat_ctrl_delete_except(v_codes text) returns integer language plpgsql as
$$ declare v_count integer;
begin
    delete from budget.automat_ctrl where code not in (select trim(p) from unnest(string_to_array(coalesce(v_codes, ''), ',')) p);
    get diagnostics v_count = row_count;
    return v_count;
end $$;

create function budget.automat_ctrl_save(v_code text, v_name text, v_active boolean) returns integer language sql as
$$ insert into budget.automat_ctrl (code, name, active) values (v_code, v_name, v_active)
   on conflict (code) do update set name = excluded.name, active = excluded.active;
   select 1 $$;

---------------------------------------------------------------------------------------------------
-- Budget distribution (dispense): the document, the lines to distribute (with their budget
-- classification), the distribution lines to the accounts and their breakdown
---------------------------------------------------------------------------------------------------
create table budget.dispense (
    link        integer primary key,
    doc_number  varchar(50),
    doc_date    date,
    budget_link integer references budget.budgets (link),
    amount      numeric(18, 2),
    note        varchar(500)
);

create table budget.dispense_to (
    link    integer primary key,
    link_up integer not null references budget.dispense (link),
    kvsr    varchar(3),
    kfsr    varchar(4),
    kcsr    varchar(10),
    kvr     varchar(3),
    kosgu   varchar(3),
    amount  numeric(18, 2)
);

create table budget.dispense_corr (
    link    integer primary key,
    link_up integer not null references budget.dispense_to (link),
    link2   integer,
    account varchar(20),
    kvsr    varchar(3),
    kfsr    varchar(4),
    kcsr    varchar(10),
    kvr     varchar(3),
    kosgu   varchar(3),
    amount  numeric(18, 2)
);

create table budget.dispense_sum (
    link    integer primary key,
    link_up integer not null references budget.dispense_corr (link),
    month   integer,
    amount  numeric(18, 2)
);

-- The tables of a distribution document (a new one for a negative link: its header row is blank): dispense,
-- to_dispense, dispensed_corr, dispensed_sum. The date goes out as a timestamp (a DateTime column), which the
-- text cache of the web side can read back.
create function budget.dispense_edit(v_link text) returns setof refcursor language plpgsql as
$$ declare c_dispense refcursor; c_to refcursor; c_corr refcursor; c_sum refcursor;
begin
    open c_dispense for select link, doc_number, doc_date::timestamp as doc_date, budget_link, amount, note from budget.dispense where link = v_link::integer
        union all select v_link::integer, null, null, null, null, null where v_link::integer < 0;
    return next c_dispense;
    open c_to for select link, link_up, kvsr, kfsr, kcsr, kvr, kosgu, amount from budget.dispense_to where link_up = v_link::integer order by link;
    return next c_to;
    open c_corr for
        select c.link, c.link_up, c.link2, c.account, c.kvsr, c.kfsr, c.kcsr, c.kvr, c.kosgu, c.amount
        from budget.dispense_corr c join budget.dispense_to t on t.link = c.link_up where t.link_up = v_link::integer order by c.link;
    return next c_corr;
    open c_sum for
        select s.link, s.link_up, s.month, s.amount
        from budget.dispense_sum s join budget.dispense_corr c on c.link = s.link_up join budget.dispense_to t on t.link = c.link_up
        where t.link_up = v_link::integer order by s.link;
    return next c_sum;
end $$;

---------------------------------------------------------------------------------------------------
-- Variables of the state and distribution forms (a tree per object), operations of documents
---------------------------------------------------------------------------------------------------
create table budget.variables (
    obj_code varchar(100) not null,
    link     integer not null,
    link_up  integer,
    code     varchar(50) not null,
    name     varchar(250) not null,
    primary key (obj_code, link)
);

create table budget.operations (
    obj_code varchar(100) not null,
    link     integer primary key,
    link_up  integer,
    code     varchar(50) not null,
    name     varchar(250) not null
);

create function budget.operations_select(v_obj_code text) returns table (link integer, link_up integer, code varchar, name varchar) language sql as
$$ select o.link, o.link_up, o.code, o.name from budget.operations o where v_obj_code is null or o.obj_code = v_obj_code order by o.code $$;

---------------------------------------------------------------------------------------------------
-- State of budget accounts: postings of the accounts (amount > 0 a receipt, < 0 a payment) and the
-- documents formed from them
---------------------------------------------------------------------------------------------------
create sequence budget.documents_link_seq start 100000;

create table budget.postings (
    link         integer primary key,
    day          date not null,
    account_link integer not null references budget.accounts (link),
    corr_link    integer references budget.corrs (link),
    baccount     varchar(20) not null,
    amount       numeric(18, 2) not null
);

create function budget.acc_state_calculate(v_budget_link integer, v_date_begin timestamp, v_date_end timestamp)
    returns table (account integer, account_code varchar, corr integer, baccount varchar, rest_begin numeric, debit numeric, credit numeric, rest_end numeric)
    language sql as
$$ select p.account_link, a.account, p.corr_link, p.baccount,
          coalesce(sum(p.amount) filter (where p.day < v_date_begin::date), 0),
          coalesce(sum(p.amount) filter (where p.amount > 0 and (v_date_begin is null or p.day >= v_date_begin::date)), 0),
          coalesce(-sum(p.amount) filter (where p.amount < 0 and (v_date_begin is null or p.day >= v_date_begin::date)), 0),
          coalesce(sum(p.amount), 0)
   from budget.postings p join budget.accounts a on a.link = p.account_link
   where (v_budget_link is null or a.budget_link = v_budget_link) and (v_date_end is null or p.day <= v_date_end::date)
   group by p.account_link, a.account, p.corr_link, p.baccount
   order by a.account, p.corr_link, p.baccount $$;

create function budget.acc_state_edit(v_link text, v_obj_code text) returns setof refcursor language plpgsql as
$$ declare c_base refcursor; c_account refcursor; c_postings refcursor; c_corrs refcursor; c_baccounts refcursor; c_variables refcursor;
begin
    open c_base for select 0 as link, null::integer as corr, a.link as account, null::varchar as baccount from budget.accounts a where a.link = v_link::integer;
    return next c_base;
    open c_account for
        select a.link, a.account, a.name, b.name as budget, a.mode from budget.accounts a join budget.budgets b on b.link = a.budget_link
        where a.link = v_link::integer;
    return next c_account;
    open c_postings for
        select p.link, p.day::timestamp as day, p.corr_link as corr, p.account_link as account, p.baccount, p.amount
        from budget.postings p where p.account_link = v_link::integer order by p.day, p.link;
    return next c_postings;
    open c_corrs for select link, name, inn from budget.corrs order by name;
    return next c_corrs;
    open c_baccounts for select distinct p.baccount from budget.postings p where p.account_link = v_link::integer order by p.baccount;
    return next c_baccounts;
    open c_variables for select v.link, v.link_up, v.code, v.name from budget.variables v where v.obj_code = v_obj_code order by v.link;
    return next c_variables;
end $$;

-- A document of the object formed from a posting of the account; the new document's link.
create function budget.acc_state_form_document(v_obj_code text, v_account integer, v_corr integer, v_baccount text, v_amount numeric)
    returns integer language plpgsql as
$$ declare v_link integer := nextval('budget.documents_link_seq');
begin
    insert into budget.documents (link, obj_code, doc_number, doc_date, amount, payer, payee, note)
    select v_link, v_obj_code, v_link::text, current_date, v_amount, a.name, c.name, 'По счету ' || v_baccount
    from budget.accounts a left join budget.corrs c on c.link = v_corr where a.link = v_account;
    return v_link;
end $$;

create function budget.documents_select(v_links text)
    returns table (link integer, obj_code varchar, doc_number varchar, doc_date timestamp, amount numeric, payer varchar, payee varchar) language sql as
$$ select d.link, d.obj_code, d.doc_number, d.doc_date::timestamp, d.amount, d.payer, d.payee
   from budget.documents d where d.link in (select budget.split_links(v_links)) order by d.link $$;

create function budget.acc_state_variant(v_account integer) returns varchar language sql as
$$ select m.name from budget.accounts a join budget.account_modes m on m.mode = a.mode where a.link = v_account $$;

---------------------------------------------------------------------------------------------------
-- Distribution variants: saved ways to distribute (accounts with their shares)
---------------------------------------------------------------------------------------------------
create table budget.dispense_variants (
    link        integer primary key,
    name        varchar(250) not null,
    budget_link integer references budget.budgets (link)
);

create table budget.dispense_variant_lines (
    link    integer primary key,
    link_up integer not null references budget.dispense_variants (link),
    account integer not null references budget.accounts (link),
    share   numeric(9, 4) not null
);

-- The tables of a variant: variant, lines, accounts, variables.
create function budget.dispense_variant_edit(v_link text) returns setof refcursor language plpgsql as
$$ declare c_variant refcursor; c_lines refcursor; c_accounts refcursor; c_variables refcursor;
begin
    open c_variant for select link, name, budget_link from budget.dispense_variants where link = v_link::integer;
    return next c_variant;
    open c_lines for select link, link_up, account, share from budget.dispense_variant_lines where link_up = v_link::integer order by link;
    return next c_lines;
    open c_accounts for select link, account, name from budget.accounts order by account;
    return next c_accounts;
    open c_variables for select v.link, v.link_up, v.code, v.name from budget.variables v where v.obj_code = 'DOCUMENTS_DISPENSE_VARIANT' order by v.link;
    return next c_variables;
end $$;

---------------------------------------------------------------------------------------------------
-- Budget objects in the object registry (087_AllabexCore/sql/objects.sql)
---------------------------------------------------------------------------------------------------
insert into dbo.sys_objects (obj_code, title, close_code, list_proc, edit_proc) values
    ('DOCUMENTS_DISPENSE', 'Распределение бюджета', 'link', null, 'budget.dispense_edit'),
    ('DICT_SPRFONDNAMESUNI', 'Фонды', 'link', 'budget.fonds_list', null),
    ('DOCUMENTS_DISPENSE_VARIANT', 'Вариант распределения', 'link', null, 'budget.dispense_variant_edit'),
    ('DOCUMENTS_ACCSTATE', 'Состояние счета', 'link', null, 'budget.acc_state_edit');

insert into dbo.sys_object_tables (obj_code, orders, name, key_field) values
    ('DOCUMENTS_DISPENSE', 1, 'dispense', 'link'),
    ('DOCUMENTS_DISPENSE', 2, 'to_dispense', 'link'),
    ('DOCUMENTS_DISPENSE', 3, 'dispensed_corr', 'link'),
    ('DOCUMENTS_DISPENSE', 4, 'dispensed_sum', 'link'),
    ('DOCUMENTS_DISPENSE_VARIANT', 1, 'variant', 'link'),
    ('DOCUMENTS_DISPENSE_VARIANT', 2, 'lines', 'link'),
    ('DOCUMENTS_DISPENSE_VARIANT', 3, 'accounts', 'link'),
    ('DOCUMENTS_DISPENSE_VARIANT', 4, 'variables', 'link');

insert into dbo.sys_object_controls (obj_code, name, table_name, column_name, caption, asptype, orders) values
    ('DOCUMENTS_DISPENSE', 'doc_number', 'dispense', 'doc_number', 'Номер', 'gc_textbox', 1),
    ('DOCUMENTS_DISPENSE', 'doc_date', 'dispense', 'doc_date', 'Дата', 'gc_date', 2),
    ('DOCUMENTS_DISPENSE', 'to_amount', 'to_dispense', 'amount', 'К распределению', 'gc_number', 3),
    ('DOCUMENTS_DISPENSE', 'account', 'dispensed_corr', 'account', 'Счет', 'gc_textbox', 4),
    ('DOCUMENTS_DISPENSE', 'corr_amount', 'dispensed_corr', 'amount', 'Сумма', 'gc_number', 5);

insert into budget.account_modes (mode, name) values (0, 'Обычный'), (1, 'Только просмотр'), (2, 'Закрыт');

---------------------------------------------------------------------------------------------------
-- Movements on accounts by documents, and the movements that control a document's one
---------------------------------------------------------------------------------------------------
create table budget.account_moves (
    link         integer primary key,
    account_link integer not null references budget.accounts (link),
    doc_link     integer not null references budget.documents (link),
    move_date    date not null,
    amount       numeric(18, 2) not null
);

-- The other movements on the account v_nlink up to the date v_ddate (text yyyy-mm-dd) that control
-- the movement of document v_ndoclink, with their documents. The object, field and grouping
-- arguments are the caller's; this schema keeps no grouping of movements.
create function budget.acc_state_move_ctrl(v_nlink integer, v_ndoclink integer, v_nobject integer, v_ddate text,
    v_cfield text, v_cgrpvars text, v_cgrpvals text)
    returns table (link integer, move_date date, amount numeric, doc_link integer, doc_number varchar, payee varchar)
    language sql as
$$ select m.link, m.move_date, m.amount, d.link, d.doc_number, d.payee
   from budget.account_moves m join budget.documents d on d.link = m.doc_link
   where m.account_link = v_nlink and m.doc_link <> v_ndoclink
     and (coalesce(v_ddate, '') = '' or m.move_date <= cast(v_ddate as date))
   order by m.move_date, m.link $$;

-- The movements on the accounts of v_links (links joined with commas), with their documents.
create function budget.acc_state_move(v_links text)
    returns table (link integer, account varchar, move_date date, amount numeric, doc_link integer, doc_number varchar, payee varchar)
    language sql as
$$ select m.link, a.account, m.move_date, m.amount, d.link, d.doc_number, d.payee
   from budget.account_moves m join budget.accounts a on a.link = m.account_link join budget.documents d on d.link = m.doc_link
   where m.account_link in (select budget.split_links(v_links))
   order by a.account, m.move_date, m.link $$;

-- The accounts of v_links the movements list is built for, with their budgets.
create function budget.acc_state_schema(v_links text)
    returns table (link integer, account varchar, name varchar, budget varchar)
    language sql as
$$ select a.link, a.account, a.name, b.name from budget.accounts a join budget.budgets b on b.link = a.budget_link
   where a.link in (select budget.split_links(v_links)) order by a.account $$;

-- The general view of the balances: every account with the sum of its movements by the documents of
-- the object v_obj_code (v_mode 1, the large-data view: by the documents of every object).
create function budget.general_view(v_obj_code text, v_mode integer)
    returns table (link integer, account varchar, name varchar, budget varchar, rest numeric)
    language sql as
$$ select a.link, a.account, a.name, b.name,
          coalesce((select sum(m.amount) from budget.account_moves m join budget.documents d on d.link = m.doc_link
                    where m.account_link = a.link and (v_mode = 1 or d.obj_code = v_obj_code)), 0)
   from budget.accounts a join budget.budgets b on b.link = a.budget_link
   order by a.account $$;

-- The budgets as a dictionary (DICT_BUDGETS) for the user's choice of budgets.
create function budget.budgets_list()
    returns table (link integer, code varchar, name varchar) language sql as
$$ select b.link, b.code, b.name from budget.budgets b order by b.code $$;

insert into dbo.sys_objects (obj_code, title, close_code, list_proc, edit_proc) values
    ('DICT_BUDGETS', 'Бюджеты', 'link', 'budget.budgets_list', null);
