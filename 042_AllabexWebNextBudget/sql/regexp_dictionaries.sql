-- The data primitives of the text parser as a dictionary (DICTIONARY_REGEXP_PRIMITIVES): RegExpTest/CheckTemplate
-- lists it to check a template or a primitive against the primitives (columns name and pattern, as the parser
-- reads them). Load after 087_AllabexCore/sql/objects.sql and budget.sql (budget.regexp_primitives).
create function budget.regexp_primitives_list()
    returns table (link integer, name varchar, pattern varchar) language sql as
$$ select p.link, p.name, p.pattern from budget.regexp_primitives p order by p.name $$;

insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values
    ('DICTIONARY_REGEXP_PRIMITIVES', 'Примитивы данных', 'link', 'budget.regexp_primitives_list');
