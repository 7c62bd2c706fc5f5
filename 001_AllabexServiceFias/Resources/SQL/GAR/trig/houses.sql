-- Keeps houses.searchtext in step with the numbers of the house and the short names of its types.
create or replace function houses_searchtext() returns trigger
language plpgsql as $$
begin
    new.searchtext := to_tsvector(coalesce(new.housenum, '')) ||
                      to_tsvector(coalesce(new.addnum1, '')) ||
                      to_tsvector(coalesce(new.addnum2, '')) ||
                      to_tsvector(coalesce((select ht.shortname from house_types as ht where ht.id = new.housetype), '')) ||
                      to_tsvector(coalesce((select ht.shortname from add_house_types as ht where ht.id = new.addtype1), '')) ||
                      to_tsvector(coalesce((select ht.shortname from add_house_types as ht where ht.id = new.addtype2), ''));
    return new;
end;
$$;

drop trigger if exists tr_houses_searchtext on houses;
create trigger tr_houses_searchtext before insert or update on houses
    for each row execute function houses_searchtext();
