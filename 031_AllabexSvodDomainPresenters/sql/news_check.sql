-- Whether a user has news to be shown (NewsModel.CheckNews, the news check at start and by the
-- timer); no part names these objects, so they are named after the job (PostgreSQL, the arguments
-- are named v_<name>; needs wiki_news_notice.sql first):
--   dbo.news.is_operative: the news item is an operative one (left out of the check at login);
--   dbo.news_check(v_user_link, v_check_operative): news_count, the current news (begun, not
--     ended) addressed to the user v_user_link, the operative ones left out when v_check_operative
--     is 1.
create schema if not exists dbo;

alter table dbo.news add column if not exists is_operative boolean not null default false;

create or replace function dbo.news_check(v_user_link text, v_check_operative text)
returns table (news_count integer)
language sql as $$
    select count(*)::integer
      from dbo.news n
      join dbo.news_user u on u.link_news = n.link
     where u.link_user = v_user_link::integer
       and (n.date_begin is null or n.date_begin <= now())
       and (n.date_end is null or n.date_end >= now())
       and not (v_check_operative = '1' and n.is_operative);
$$;
