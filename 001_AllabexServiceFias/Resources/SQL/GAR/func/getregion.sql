-- Region (objectid of the level 1 object) of the addr_obj row with the given id: walks up the
-- active adm_hierarchy links through actual objects.
create or replace function getregion(p_id bigint) returns bigint
language sql stable as $$
    with recursive up as (
        select ao.objectid, ao.level, 0 as depth
        from addr_obj as ao
        where ao.id = p_id
        union all
        select p.objectid, p.level, up.depth + 1
        from up
        join adm_hierarchy as h on h.objectid = up.objectid and h.isactive = 1
        join addr_obj as p on p.objectid = h.parentobjid and p.isactual = 1
        where up.level <> '1' and up.depth < 20)
    select objectid from up where level = '1' limit 1;
$$;
