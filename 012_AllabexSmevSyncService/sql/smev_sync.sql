-- The SMEV sync service's tables and procedures (PostgreSQL), named after its jobs; run after
-- 017_AllabexSMUDomainObjects/sql/smu.sql.

-- Applications ("comes") exchanged over SMEV: the object code of the application kind (ENTITY_ID),
-- the exchange status ("Отправка": to send, "В обработке": waiting for the status or result) and
-- the id of the SMEV message sent for it.
create table dbo.come
(
    link       serial primary key,
    entity_id  text not null,
    status     text,
    message_id text
);

-- The applications waiting for the SMEV 2 exchange (V2.ProcessingComes).
create function dbo.UnprocessedAdapterComeList() returns table (link integer, type text, status text)
    language sql as
$$
    select c.link, c.entity_id, c.status from dbo.come c where c.status in ('Отправка', 'В обработке') order by c.link
$$;

-- The application an SMEV message id answers (V3.GetResponseFromQueue).
create function dbo.GetComeInfo(v_messageid text) returns table ("LINK" integer, "ENTITY_ID" text)
    language sql as
$$
    select c.link, c.entity_id from dbo.come c where c.message_id = v_messageid
$$;

-- Files put into the images store (Allabex.Core.Images.FileLoader), e.g. SMEV 3 attachments.
create table dbo.images_files
(
    link serial primary key,
    name text not null,
    data bytea not null
);

create function dbo.images_file_save(v_name text, v_data bytea) returns integer
    language sql as
$$
    insert into dbo.images_files (name, data) values (v_name, v_data) returning link
$$;
