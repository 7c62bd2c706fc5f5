-- The requisites, the versions and the edit requests of an organisation, as the organisation card
-- (OrganizationModel) reads and writes them. The names are invented (no file names them):
--   dbo.get_organization_req(v_link_organization): the requisites of the organisation (its attributes'
--     values: LINK, NAME, LINK_ATTRIBUTE, LINK_DICTION, DICTION_COL_ORDER, VALUE, LINK_VALUE);
--   dbo.get_organization_history(v_link_organization): its versions (LINK, DATE_BEGIN, DATE_END,
--     LINK_ORGANIZATION_TYPE, ORGANIZATION_TYPE);
--   dbo.organization_request_save(v_request_link, v_action, v_xdata): the answer to an edit request
--     (v_action as ModifyAction: 0 Update keeps the request with the card's data, 7
--     ConfirmRequisitEditingRequest writes the data of the request to the organisation, 8
--     CancelRequisitEditingRequest rejects it).
-- Runs after org_rubp.sql and org_egrul.sql (dbo.organization, dbo.organization_save).
create table if not exists dbo.organization_req (
    link              serial primary key,
    link_organization integer not null,
    link_attribute    integer,
    name              varchar(500),
    link_diction      integer,
    diction_col_order smallint not null default 0,
    value             text,
    link_value        integer
);

create table if not exists dbo.organization_history (
    link                   serial primary key,
    link_organization      integer not null,
    date_begin             timestamp,
    date_end               timestamp,
    link_organization_type integer,
    organization_type      varchar(500)
);

create table if not exists dbo.organization_request (
    link_request      serial primary key,
    link_organization integer not null,
    xdata             text,
    state             integer not null default 0  -- 0 open, 1 confirmed, 2 cancelled
);

create or replace function dbo.get_organization_req(v_link_organization integer)
returns setof dbo.organization_req
language sql as $$
    select * from dbo.organization_req where link_organization = v_link_organization order by name, link;
$$;

create or replace function dbo.get_organization_history(v_link_organization integer)
returns setof dbo.organization_history
language sql as $$
    select * from dbo.organization_history where link_organization = v_link_organization order by date_begin, link;
$$;

create or replace function dbo.organization_request_save(v_request_link integer, v_action integer, v_xdata text)
returns void
language plpgsql as $$
begin
    if v_action = 7 then
        perform dbo.organization_save(coalesce(v_xdata, (select xdata from dbo.organization_request where link_request = v_request_link)));
        update dbo.organization_request set state = 1 where link_request = v_request_link;
    elsif v_action = 8 then
        update dbo.organization_request set state = 2 where link_request = v_request_link;
    else
        update dbo.organization_request set xdata = v_xdata where link_request = v_request_link;
    end if;
end;
$$;
