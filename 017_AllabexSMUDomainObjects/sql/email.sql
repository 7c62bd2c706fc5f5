-- PostgreSQL form of the e-mails the application sends (EmailAdapter.GetLinksToSend). A message waits to be sent
-- while its object is DOCUMENT_EMAIL_READY_TO_SEND (dbo.obj_id of smu.sql) and it has no execution result; a failed
-- sending leaves its result and counts the attempt, until CleanOutExecutionResult clears the results for resending.
-- The table name and its columns object_link, execution_result and attempts are the code's (the adapter's clean-out
-- text); the key column link and the body of dbo.email_get_links_to_send (the code's name) are ours.
-- Run it once after smu.sql: psql -d DB -f email.sql
create schema if not exists dbo;

create table dbo.email_messages
(
    link             serial primary key,
    object_link      integer,
    execution_result text,
    attempts         integer not null default 0
);

-- The links of at most v_reccountinbatch messages waiting to be sent, oldest first.
create function dbo.email_get_links_to_send(v_reccountinbatch integer) returns table (link integer)
language sql stable as $$
    select m.link
    from dbo.email_messages as m
    where m.object_link = dbo.obj_id('DOCUMENT_EMAIL_READY_TO_SEND') and coalesce(m.execution_result, '') = ''
    order by m.link
    limit v_reccountinbatch;
$$;
