-- The files of the help articles and of the news, and the notices' list extras (WikiModel, NewsModel,
-- NoticeListModel); no part names these objects, so they are named after the job (PostgreSQL, the
-- arguments are named v_<name>):
--   dbo.wiki_file, dbo.wiki_file_get: the file of the help article of the link v_link;
--   dbo.news_file, dbo.news_file_get: the file v_file_link attached to the news v_news_link;
--   dbo.notice_list_details, dbo.notice_list_details_get: the budget and the organisation a new
--     notice of the entity v_entity_id is made for;
--   dbo.notice_list_primary_form, dbo.notice_list_primary_form_get: the primary form of the notices
--     of the entity v_entity_id (its link_form).
create schema if not exists dbo;

create table if not exists dbo.wiki_file (
    link      integer primary key,
    file_name varchar(500),
    file_data bytea
);

create or replace function dbo.wiki_file_get(v_link text)
returns table (link integer, file_name varchar, file_data bytea)
language sql as $$
    select f.link, f.file_name, f.file_data from dbo.wiki_file f where f.link = v_link::integer;
$$;

create table if not exists dbo.news_file (
    link_news integer not null,
    link_file integer not null,
    file_name varchar(500),
    file_data bytea,
    primary key (link_news, link_file)
);

create or replace function dbo.news_file_get(v_news_link text, v_file_link text)
returns table (link_news integer, link_file integer, file_name varchar, file_data bytea)
language sql as $$
    select f.link_news, f.link_file, f.file_name, f.file_data
      from dbo.news_file f
     where f.link_news = v_news_link::integer and f.link_file = v_file_link::integer;
$$;

create table if not exists dbo.notice_list_primary_form (
    entity_id varchar(100) primary key,
    link_form integer not null
);

create or replace function dbo.notice_list_primary_form_get(v_entity_id text)
returns table (entity_id varchar, link_form integer)
language sql as $$
    select p.entity_id, p.link_form from dbo.notice_list_primary_form p where p.entity_id = v_entity_id;
$$;

create table if not exists dbo.notice_list_details (
    entity_id         varchar(100) primary key,
    link_budget       integer not null,
    link_organization integer not null
);

create or replace function dbo.notice_list_details_get(v_entity_id text)
returns table (entity_id varchar, link_budget integer, link_organization integer)
language sql as $$
    select d.entity_id, d.link_budget, d.link_organization from dbo.notice_list_details d where d.entity_id = v_entity_id;
$$;

-- The news item being edited (NewsEditModel), named after the job as well:
--   dbo.news: the news items (link, title, text, dates); dbo.news_user: the users a news item is for;
--   dbo.news_edit_get, dbo.news_user_get: the item of the link v_news_link and its users;
--   dbo.news_edit_save: writes the item back (v_xdata: the XML of the data set, tables tabNews and
--     tabNewsUser; v_copy 1: saved as a new item; a link not stored yet (a placeholder) adds one),
--     the users replaced by those of the data set; the item is the record of the news list (the
--     generic list of the entity NEWS_LIST_MODEL, dbo.base_dictionary_row) of its link.
create table if not exists dbo.news (
    link       serial primary key,
    title      varchar(1000),
    news_text  text,
    date_begin timestamp,
    date_end   timestamp
);

create table if not exists dbo.news_user (
    link_news integer not null references dbo.news (link) on delete cascade,
    link_user integer not null,
    user_name varchar(500),
    fio       varchar(500),
    user_type integer,
    primary key (link_news, link_user)
);

create or replace function dbo.news_edit_get(v_news_link text)
returns table (link integer, title varchar, news_text text, date_begin timestamp, date_end timestamp)
language sql as $$
    select n.link, n.title, n.news_text, n.date_begin, n.date_end from dbo.news n where n.link = v_news_link::integer;
$$;

create or replace function dbo.news_user_get(v_news_link text)
returns table (link_news integer, link_user integer, user_name varchar, fio varchar, user_type integer)
language sql as $$
    select u.link_news, u.link_user, u.user_name, u.fio, u.user_type from dbo.news_user u where u.link_news = v_news_link::integer;
$$;

create or replace function dbo.news_edit_save(v_news_link text, v_copy text, v_xdata text)
returns integer
language plpgsql as $$
declare
    v_doc  xml := xmlparse(document v_xdata);
    v_link integer := v_news_link::integer;
begin
    -- the item is also a record of the news list (NEWS_LIST_MODEL: base_dictionary.sql), under the same link
    if v_copy = '1' or not exists (select 1 from dbo.news n where n.link = v_link) then
        insert into dbo.base_dictionary_row (entity_id, name, date_begin, date_end)
        select 'NEWS_LIST_MODEL', x.title, x.date_begin, x.date_end
          from xmltable('//tabNews' passing v_doc columns title varchar path 'TITLE', date_begin timestamp path 'DATE_BEGIN',
                        date_end timestamp path 'DATE_END') x
         limit 1
        returning link into v_link;
        insert into dbo.news (link, title, news_text, date_begin, date_end)
        select v_link, x.title, x.news_text, x.date_begin, x.date_end
          from xmltable('//tabNews' passing v_doc columns title varchar path 'TITLE', news_text text path 'NEWS_TEXT',
                        date_begin timestamp path 'DATE_BEGIN', date_end timestamp path 'DATE_END') x
         limit 1;
    else
        update dbo.news n set title = x.title, news_text = x.news_text, date_begin = x.date_begin, date_end = x.date_end
          from xmltable('//tabNews' passing v_doc columns title varchar path 'TITLE', news_text text path 'NEWS_TEXT',
                        date_begin timestamp path 'DATE_BEGIN', date_end timestamp path 'DATE_END') x
         where n.link = v_link;
        update dbo.base_dictionary_row r set name = n.title, date_begin = n.date_begin, date_end = n.date_end
          from dbo.news n where n.link = v_link and r.link = v_link and r.entity_id = 'NEWS_LIST_MODEL';
    end if;
    delete from dbo.news_user u where u.link_news = v_link;
    insert into dbo.news_user (link_news, link_user, user_name, fio, user_type)
    select distinct on (x.link_user) v_link, x.link_user, x.user_name, x.fio, x.user_type
      from xmltable('//tabNewsUser' passing v_doc columns link_user integer path 'LINK_USER', user_name varchar path 'USER_NAME',
                    fio varchar path 'FIO', user_type integer path 'USER_TYPE') x;
    return v_link;
end;
$$;
