-- Keeps apartaments.searchtext in step with the number of the flat and the short name of its type.
create or replace function apartaments_searchtext() returns trigger
language plpgsql as $$
begin
    new.searchtext := to_tsvector(coalesce(new.number, '')) ||
                      to_tsvector(coalesce((select at.shortname from apartament_types as at where at.id = new.aparttype), ''));
    return new;
end;
$$;

drop trigger if exists tr_apartaments_searchtext on apartaments;
create trigger tr_apartaments_searchtext before insert or update on apartaments
    for each row execute function apartaments_searchtext();
