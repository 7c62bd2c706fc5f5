-- The card of a database of the dictionary of databases (132's DictionaryDatabaseEditModel): the
-- database and the users who may use it; no part names these objects, so they are named after the
-- job (PostgreSQL, the arguments are named v_<name>):
--   dbo.dictionary_database, dbo.dictionary_database_user: the databases (name, note) and their users
--     (link, login, full name, note);
--   dbo.dictionary_database_get: two result sets, the database v_link_database and its users;
--   dbo.dictionary_database_save: writes a database and its users (v_xdata: the XML of the data set,
--     tables tabDictionaryDatabase and tabDictionaryDatabaseUser); a database with no link is added;
--     its users become the ones of the data set; the database is the record of the databases' list
--     (the generic list DICTIONARY_DATABASE) of its link; returns its link.
create schema if not exists dbo;

create table if not exists dbo.dictionary_database (
    link_database serial primary key,
    name          varchar(500),
    note          varchar(1000)
);

create table if not exists dbo.dictionary_database_user (
    link_database integer not null references dbo.dictionary_database on delete cascade,
    link_user     integer not null,
    loginame      varchar(200),
    fio           varchar(500),
    note          varchar(1000),
    primary key (link_database, link_user)
);

create or replace function dbo.dictionary_database_get(v_link_database integer)
returns setof refcursor
language plpgsql as $$
declare c1 refcursor; c2 refcursor;
begin
    open c1 for select d.link_database, d.name, d.note from dbo.dictionary_database d where d.link_database = v_link_database;
    return next c1;
    open c2 for select u.link_database, u.link_user, u.loginame, u.fio, u.note from dbo.dictionary_database_user u
                 where u.link_database = v_link_database order by u.loginame;
    return next c2;
end $$;

drop function if exists dbo.dictionary_database_save(text);
create or replace function dbo.dictionary_database_save(v_xdata text)
returns integer
language plpgsql as $$
declare v_link integer;
begin
    select x.link_database into v_link
      from xmltable('//tabDictionaryDatabase' passing xmlparse(document v_xdata) columns link_database integer path 'link_database') x;
    -- the database is also a record of the databases' list (DICTIONARY_DATABASE: base_dictionary.sql), under the same link
    if v_link is null then
        insert into dbo.base_dictionary_row (entity_id) values ('DICTIONARY_DATABASE') returning link into v_link;
        insert into dbo.dictionary_database (link_database, name, note)
        select v_link, x.name, x.note
          from xmltable('//tabDictionaryDatabase' passing xmlparse(document v_xdata)
                        columns name varchar path 'name', note varchar path 'note') x;
    else
        update dbo.dictionary_database d set name = x.name, note = x.note
          from xmltable('//tabDictionaryDatabase' passing xmlparse(document v_xdata)
                        columns name varchar path 'name', note varchar path 'note') x
         where d.link_database = v_link;
    end if;
    update dbo.base_dictionary_row r set name = d.name from dbo.dictionary_database d
     where d.link_database = v_link and r.link = v_link and r.entity_id = 'DICTIONARY_DATABASE';
    delete from dbo.dictionary_database_user where link_database = v_link;
    insert into dbo.dictionary_database_user (link_database, link_user, loginame, fio, note)
    select v_link, x.link_user, x.loginame, x.fio, x.note
      from xmltable('//tabDictionaryDatabaseUser' passing xmlparse(document v_xdata)
                    columns link_user integer path 'link_user', loginame varchar path 'loginame', fio varchar path 'fio',
                            note varchar path 'note') x;
    return v_link;
end $$;
