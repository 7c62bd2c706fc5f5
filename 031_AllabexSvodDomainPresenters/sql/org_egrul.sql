-- Synchronisation of the organisations with the legal-entity register (EGRUL), as the scheduled job
-- SyncOrgsWithEGRUL calls it (PostgreSQL: the arguments are named v_<name of the caller's parameter>):
--   dbo.get_dict_organizations: the dictionary of organisations (LoadDataProxy.GetDictOrganizationsAsync):
--     the organisation v_link_organization or all of them, those not closed on v_date (any: null), with the codes and
--     dates the menu command Svod.ShowBudgetTreeNodeInfo shows (code_oktmo, kbp, code_okved, begin_date, end_date);
--   dbo.organization_save: writes the record of an organisation (OrganizationModel.SaveAsync; v_xdata:
--     the XML of the data set, table tabOrganization);
--   dbo.save_egrul_sync_result: writes the protocol of the synchronisation (v_xdata: the XML of the
--     data set, one element per line with code and result) into dbo.org_sync_protocol (source EGRUL).
-- Only the organisations marked is_check_egrul = 1 are synchronised; the option ORG_EGRUL_FIELDS
-- (dbo.get_val) lists the fields taken from the register (e.g. name,kpp,ogrn).
-- Runs after org_rubp.sql, which makes dbo.organization and dbo.org_sync_protocol.
alter table dbo.organization add column if not exists name_short     varchar(500);
alter table dbo.organization add column if not exists ogrn           varchar(15);
alter table dbo.organization add column if not exists is_check_egrul integer not null default 0;
alter table dbo.organization add column if not exists date_end       timestamp;
alter table dbo.organization add column if not exists date_begin     timestamp;
alter table dbo.organization add column if not exists code_oktmo     varchar(11);
alter table dbo.organization add column if not exists kbp            varchar(20);
alter table dbo.organization add column if not exists code_okved     varchar(20);
alter table dbo.organization add column if not exists link_org_type  integer;

drop function if exists dbo.get_dict_organizations(integer, timestamp);
create or replace function dbo.get_dict_organizations(v_link_organization integer default null, v_date timestamp default null)
returns table (link_organization integer, code varchar, name varchar, inn varchar, kpp varchar, code_eb varchar, is_check_rubp integer,
               name_short varchar, ogrn varchar, is_check_egrul integer, date_end timestamp, link_org_type integer,
               code_oktmo varchar, kbp varchar, code_okved varchar, begin_date timestamp, end_date timestamp)
language sql as $$
    select o.link_organization, o.code, o.name, o.inn, o.kpp, o.code_eb, o.is_check_rubp, o.name_short, o.ogrn, o.is_check_egrul,
           o.date_end, o.link_org_type, o.code_oktmo, o.kbp, o.code_okved, o.date_begin, o.date_end
      from dbo.organization o
     where (v_link_organization is null or o.link_organization = v_link_organization)
       and (v_date is null or o.date_end is null or o.date_end > v_date)
     order by o.code;
$$;

create or replace function dbo.organization_save(v_xdata text)
returns void
language sql as $$
    update dbo.organization o
       set code = x.code, name = x.name, name_short = x.name_short, inn = x.inn, kpp = x.kpp, ogrn = x.ogrn
      from xmltable('//tabOrganization' passing xmlparse(document v_xdata)
                    columns link_organization integer path 'link_organization', code text path 'code', name text path 'name',
                            name_short text path 'name_short', inn text path 'inn', kpp text path 'kpp', ogrn text path 'ogrn') x
     where o.link_organization = x.link_organization;
    -- a new organisation (a negative link: the card of Svod.CreateOrganization, Svod.CopyOrganization)
    insert into dbo.organization (code, name, name_short, inn, kpp, ogrn)
    select x.code, x.name, x.name_short, x.inn, x.kpp, x.ogrn
      from xmltable('//tabOrganization' passing xmlparse(document v_xdata)
                    columns link_organization integer path 'link_organization', code text path 'code', name text path 'name',
                            name_short text path 'name_short', inn text path 'inn', kpp text path 'kpp', ogrn text path 'ogrn') x
     where x.link_organization < 0;
$$;

create or replace function dbo.save_egrul_sync_result(v_xdata text)
returns void
language sql as $$
    insert into dbo.org_sync_protocol (source, code, result)
    select 'EGRUL', x.code, x.result
      from xmltable('/*/*' passing xmlparse(document v_xdata)
                    columns code text path 'code', result text path 'result') x;
$$;
