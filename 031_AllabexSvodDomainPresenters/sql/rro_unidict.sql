-- The universal dictionaries of the register of expense obligations (RRO), as 132's
-- LoadDataModel2.GetRROUniDictList reads them. No part names it, so it is named after the job
-- (PostgreSQL):
--   dbo.unidict.is_rro: 1 marks a dictionary of the register;
--   dbo.get_rro_unidict_list: the dictionaries so marked (link_diction, code, name).
-- Runs after unidict.sql (dbo.unidict).
alter table dbo.unidict add column if not exists is_rro integer not null default 0;

create or replace function dbo.get_rro_unidict_list()
returns table (link_diction integer, code varchar, name varchar)
language sql as $$
    select d.link_diction, d.code, d.name from dbo.unidict d where d.is_rro = 1 order by d.code;
$$;
