-- The application's dictionary of software complexes (DICTIONARY_PROG_KOMPLEX): Bugzilla/GetProducts lists it
-- and gives each product of the tracker the link of the complex whose b_product_name is the product's name.
-- Load after 087_AllabexCore/sql/objects.sql (the object registry).
create schema if not exists dbo;

create table dbo.prog_komplex (
    link           integer primary key,
    name           varchar(250) not null,
    b_product_name varchar(250)
);

create function dbo.prog_komplex_list()
    returns table (link integer, name varchar, b_product_name varchar) language sql as
$$ select k.link, k.name, k.b_product_name from dbo.prog_komplex k order by k.name $$;

insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values
    ('DICTIONARY_PROG_KOMPLEX', 'Программные комплексы', 'link', 'dbo.prog_komplex_list');
