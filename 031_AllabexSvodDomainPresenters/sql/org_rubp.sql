-- Synchronisation of the organisations with the register of budget-funded institutions (UBP) loaded
-- from the Electronic Budget (dbo.eb_dict_ubp), as the scheduled job SyncOrgsWithRUBP calls it
-- (LoadDataProxy.SyncOrgWithRubp -> dbo.sync_org_with_rubp; PostgreSQL: the arguments are named
-- v_<name of the caller's parameter>). The rules are those of the menu command Svod.SyncOrgsWithRUBP:
-- an organisation is found in the register by its INN (narrowed by its code in the Electronic Budget
-- when the INN is not unique); one found record updates the organisation's name, KPP and code;
-- each organisation gets a line of the protocol (dbo.org_sync_protocol). v_active_only = 1 takes
-- only the organisations marked for the check (is_check_rubp = 1).
create schema if not exists dbo;

create table if not exists dbo.organization (
    link_organization serial primary key,
    code              varchar(50) not null,
    name              varchar(1000),
    inn               varchar(12),
    kpp               varchar(9),
    code_eb           varchar(50),
    is_check_rubp     integer not null default 0
);

create table if not exists dbo.eb_dict_ubp (
    link serial primary key,
    code varchar(50),
    name varchar(1000),
    inn  varchar(12),
    kpp  varchar(9)
);

create table if not exists dbo.org_sync_protocol (
    sync_date timestamp not null default now(),
    source    varchar(20) not null,
    code      varchar(50),
    result    text
);

create or replace function dbo.sync_org_with_rubp(v_active_only integer default 0)
returns table (code varchar, result text)
language plpgsql as $$
#variable_conflict use_column
declare
    o       record;
    u       record;
    found_n integer;
    narrow  boolean;
    changed text[];
    msg     text;
begin
    for o in select * from dbo.organization
              where coalesce(v_active_only, 0) = 0 or is_check_rubp = 1
              order by link_organization
    loop
        if coalesce(o.inn, '') = '' then
            msg := 'Не заполнен инн';
        else
            select count(*) into found_n from dbo.eb_dict_ubp e where e.inn = o.inn;
            narrow := found_n > 1 and coalesce(o.code_eb, '') <> '';
            if narrow then
                select count(*) into found_n from dbo.eb_dict_ubp e where e.inn = o.inn and e.code = o.code_eb;
            end if;
            if found_n = 0 then
                msg := 'Нет данных для инн = ' || o.inn;
            elsif found_n > 1 then
                msg := 'Найдено более 1 записи для инн = ' || o.inn;
            else
                select * into u from dbo.eb_dict_ubp e where e.inn = o.inn and (not narrow or e.code = o.code_eb);
                changed := array[]::text[];
                if o.name is distinct from u.name then changed := changed || 'NAME'::text; end if;
                if o.kpp is distinct from u.kpp then changed := changed || 'KPP'::text; end if;
                if o.code_eb is distinct from u.code then changed := changed || 'CODE_EB'::text; end if;
                if cardinality(changed) > 0 then
                    update dbo.organization set name = u.name, kpp = u.kpp, code_eb = u.code
                     where link_organization = o.link_organization;
                    msg := 'Реквизиты организации обновлены: ' || array_to_string(changed, ',');
                else
                    msg := 'Обновление не требуется';
                end if;
            end if;
        end if;
        insert into dbo.org_sync_protocol (source, code, result) values ('RUBP', o.code, msg);
        code := o.code;
        result := msg;
        return next;
    end loop;
end;
$$;
