-- Keeps addr_obj.searchtext in step with the name and type of the object.
create or replace function addr_obj_searchtext() returns trigger
language plpgsql as $$
begin
    new.searchtext := to_tsvector(new.name) || to_tsvector(new.typename);
    return new;
end;
$$;

drop trigger if exists tr_addr_obj_searchtext on addr_obj;
create trigger tr_addr_obj_searchtext before insert or update on addr_obj
    for each row execute function addr_obj_searchtext();
