-- PostgreSQL procedures of the task module (TasksModuleAdapter, 008's TasksModuleModel) and of the
-- XML protocol (XmlProtocolAdapter). Run it after smev.sql (it reads the EGRN extract tables).
-- The procedure names are the code's; their bodies and the tables below are ours.
-- Arguments are named "v_" plus the parameter name the code passes (lower case).

set search_path = dbo, public;

-- XML protocol -----------------------------------------------------------------------------------

-- The entries of a protocol (ProtRID): each run of the four steps adds one entry, its header,
-- the header's values, its result (0 success, 1 failure) and the rows of its values as sent.
create table dbo.xml_protocol
(
    prot_rid uuid    not null,
    num      integer generated always as identity,
    header   text,
    data     text,
    result   integer,
    data_xml xml
);

-- The columns of an entry: the attribute name of a row and its header, in the order given.
create table dbo.xml_protocol_column
(
    prot_rid uuid    not null,
    num      integer not null,
    orders   integer not null,
    name     text    not null,
    caption  text
);

-- Step 1: a new entry of the protocol.
create function dbo.XmlHeader(v_header text, v_data text, v_result integer, v_protrid uuid) returns void
language sql as $$
    insert into dbo.xml_protocol (prot_rid, header, data, result) values (v_protrid, v_header, v_data, v_result);
$$;

-- Step 2: the columns of the last entry, names and headers separated by commas and matched by
-- position. v_header is taken and not used.
create function dbo.XmlDescColumns(v_protrid uuid, v_header text, v_columns text, v_columnheaders text) returns void
language sql as $$
    insert into dbo.xml_protocol_column (prot_rid, num, orders, name, caption)
    select v_protrid, (select max(p.num) from dbo.xml_protocol as p where p.prot_rid = v_protrid), c.orders, c.name, h.caption
    from unnest(string_to_array(v_columns, ',')) with ordinality as c (name, orders)
    left join unnest(string_to_array(v_columnheaders, ',')) with ordinality as h (caption, orders) on h.orders = c.orders;
$$;

-- Step 3: the rows of the last entry (<data><row name="value" .../></data>).
create function dbo.XmlValColumns(v_protrid uuid, v_dataxml text) returns void
language sql as $$
    update dbo.xml_protocol
    set data_xml = v_dataxml::xml
    where prot_rid = v_protrid
      and num = (select max(p.num) from dbo.xml_protocol as p where p.prot_rid = v_protrid);
$$;

-- Step 4: the protocol, one line per value: the entry, the row (from 1), the column's header and
-- the row's value of that column; an entry without rows or columns gives one line of its own.
-- Attributes of a row that no column names are not shown.
create function dbo.XmlGetProtocol(v_protrid uuid)
returns table (num integer, header text, data text, result integer, row_num integer, column_header text, value text)
language sql stable as $$
    select p.num, p.header, p.data, p.result, r.row_num::integer, c.caption,
        (select x.value from xmltable('/row' passing r.item columns value text path ('@' || c.name)) as x)
    from dbo.xml_protocol as p
    left join lateral unnest(xpath('/data/row', p.data_xml)) with ordinality as r (item, row_num) on true
    left join dbo.xml_protocol_column as c on c.prot_rid = p.prot_rid and c.num = p.num and r.item is not null
    where p.prot_rid = v_protrid
    order by p.num, r.row_num, c.orders;
$$;

-- EGRN -------------------------------------------------------------------------------------------

-- The EGRN extracts saved for an incoming response (dbo.egrn_info_save): its objects, their
-- values, rights, right holders and old numbers.
create function dbo.egrn_info_show(v_link integer) returns setof refcursor
language plpgsql as $$
declare
    c1 refcursor := 'egrn_objects';
    c2 refcursor := 'egrn_object_values';
    c3 refcursor := 'egrn_object_rights';
    c4 refcursor := 'egrn_object_right_holders';
    c5 refcursor := 'egrn_object_old_nums';
begin
    open c1 for
        select o.extract_type, o.cad_num, o.cad_num_kv, o.cad_num_end
        from dbo.egrn_object as o
        where o.link_in_resp = v_link
        order by o.cad_num;
    return next c1;

    open c2 for
        select o.cad_num, a.param_code, a.val_varchar, a.val_decimal, a.val_datetime, a.val_int,
            a.val_dict_code, a.val_dict_name
        from dbo.egrn_object as o
        join dbo.egrn_object_app as a on a.row_id_up = o.row_id
        where o.link_in_resp = v_link
        order by o.cad_num, a.param_code;
    return next c2;

    open c3 for
        select o.cad_num, r.type, r.reg_date, r.reg_num, r.right_type_code, r.right_type_name,
            r.share_type, r.share_value, r.share_desc
        from dbo.egrn_object as o
        join dbo.egrn_object_right as r on r.row_id_up = o.row_id
        where o.link_in_resp = v_link
        order by o.cad_num, r.reg_date;
    return next c3;

    open c4 for
        select o.cad_num, r.reg_num, h.type, h.name
        from dbo.egrn_object as o
        join dbo.egrn_object_right as r on r.row_id_up = o.row_id
        join dbo.egrn_object_right_holder as h on h.row_id_right = r.row_id
        where o.link_in_resp = v_link
        order by o.cad_num, r.reg_num, h.name;
    return next c4;

    open c5 for
        select o.cad_num, n.num_type_code, n.num_type_name, n.num, n.num_date, n.assigner
        from dbo.egrn_object as o
        join dbo.egrn_object_old_num as n on n.row_id_up = o.row_id
        where o.link_in_resp = v_link
        order by o.cad_num, n.num_date;
    return next c5;
end;
$$;

-- The objects of an EGRN statement request: number, number type and object type as loaded.
create table dbo.egrn_statement_req_obj
(
    link_egrn_req integer not null,
    num           text,
    num_type_name text,
    obj_type_name text
);

-- Adds the objects of the caller's temp table tmp_egrn_add_objects (num, num_type_name,
-- obj_type_name) to the request and gives the request's objects.
create function dbo.RR_EGRN_STATEMENT_REQ_ADD_OBJS(v_linkegrnreq integer) returns setof refcursor
language plpgsql as $$
declare
    c1 refcursor := 'egrn_statement_req_objects';
begin
    insert into dbo.egrn_statement_req_obj (link_egrn_req, num, num_type_name, obj_type_name)
    select v_linkegrnreq, o.num, o.num_type_name, o.obj_type_name
    from tmp_egrn_add_objects as o;

    open c1 for
        select r.num, r.num_type_name, r.obj_type_name
        from dbo.egrn_statement_req_obj as r
        where r.link_egrn_req = v_linkegrnreq
        order by r.num;
    return next c1;
end;
$$;
