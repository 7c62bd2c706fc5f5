-- The navigator's folders the users make and the renaming of nodes (NavigatorAdapter.CreateFolderAsync,
-- RenameNodeAsync; the navigator tasks CreateFolder, CreateSubFolder and RenameNavigatorNode), over
-- sql/navigator.sql (run it first): a new folder goes last among the nodes of its parent (none: at
-- the top) and its maker is given it (access 1). Names chosen after the job: no part names them.
create or replace function dbo.navigator_folder_create(v_cparentlink text, v_cname text, v_cusername text)
    returns table (link text) language plpgsql as
$$
declare
    v_link text := gen_random_uuid()::text;
begin
    insert into dbo.navigator_nodes (link, self_link, code, name, node_stype, is_fold, orders)
    select v_link, v_cparentlink, v_link, v_cname, 'NODE_FOLDER', true, coalesce(max(n.orders), 0) + 1
    from dbo.navigator_nodes n where n.self_link is not distinct from v_cparentlink;
    insert into dbo.navigator_access (user_name, link, access) values (v_cusername, v_link, 1);
    return query select v_link;
end
$$;

create or replace function dbo.navigator_node_rename(v_clink text, v_cname text)
    returns void language sql as
$$ update dbo.navigator_nodes set name = v_cname where link = v_clink $$;
