-- The web administration's saving of the access to toolbar buttons (ToolbarAccessController.Save:
-- ToolbarAccessAdapter.SaveChangesAsync(arguments)), over 087/sql/toolbar_access.sql (run it first).
-- The web client sends the buttons by code alone, so the user's access is kept for the button of that
-- code in every object's toolbar that has it.
create or replace function dbo.toolbar_access_set_code(v_nuser integer, v_ccode text, v_naccess integer)
    returns void language sql as
$$ insert into dbo.toolbar_access (user_id, obj_code, code, access)
   select v_nuser, b.obj_code, b.code, v_naccess from dbo.toolbar_buttons b where b.code = v_ccode
   on conflict (user_id, obj_code, code) do update set access = excluded.access $$;

grant select on dbo.toolbar_buttons to public;
grant select, insert, update on dbo.toolbar_access to public;
