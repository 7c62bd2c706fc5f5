-- The store of errors of the data base, as 132's SaveDataModel.SaveException writes to it (e.g. the text
-- of a script of synchronisation before it is run in another data base). No part names it, so it is
-- named after the job (PostgreSQL, the arguments are named v_<name>):
--   dbo.svod_exception_log: the messages (when, the data base's user, the caption, the text);
--   dbo.save_exception(v_caption, v_text): adds one.
create schema if not exists dbo;

create table if not exists dbo.svod_exception_log (
    link       serial primary key,
    event_date timestamp not null default now(),
    login      varchar(100) not null default current_user,
    caption    text,
    text       text
);

create or replace function dbo.save_exception(v_caption text, v_text text)
returns void
language sql as $$
    insert into dbo.svod_exception_log (caption, text) values (v_caption, v_text);
$$;
