-- PostgreSQL form of the SMU desktop notifications (NotificationAdapter): messages to a user of the application,
-- each of an event type, read or not. The procedure names dbo.SMU_DESKTOP_NOTIFICATION_GET_UNREAD_MSG and
-- dbo.SMU_DESKTOP_NOTIFICATION_SET_READ and the columns the adapter reads are the code's; the tables
-- dbo.smu_desktop_notification and dbo.smu_desktop_notification_event_type and the bodies are ours.
-- A message's uid is the user it is for (dbo.sys_users.id): run 045_AllabexWebNextCore/sql/login.sql first.
-- Run it once after smu.sql: psql -d DB -f desktop_notification.sql
create schema if not exists dbo;

-- The kinds of event a notification tells of (code: a NotificationEventType name, e.g. SMEV_3_IN_REQUEST).
create table dbo.smu_desktop_notification_event_type
(
    link     serial primary key,
    code     text not null unique,
    name     text,
    macro_dn text
);

-- The messages: for whom (uid), caption and text, when made and when first read, and the record they tell of.
create table dbo.smu_desktop_notification
(
    link            serial primary key,
    uid             integer   not null,
    caption         text,
    message         text,
    date_create     timestamp not null default now(),
    date_read       timestamp,
    obj_code        text,
    link_record     integer,
    link_event_type integer references dbo.smu_desktop_notification_event_type (link)
);

-- The signed-in user's messages not read yet, oldest first, with their event type.
create function dbo.SMU_DESKTOP_NOTIFICATION_GET_UNREAD_MSG()
    returns table (link integer, uid integer, caption text, message text, date_create timestamp, date_read timestamp,
                   obj_code text, link_record integer, link_event_type integer, event_type_code text,
                   event_type_name text, event_type_macro_dn text)
language sql stable as $$
    select n.link, n.uid, n.caption, n.message, n.date_create, n.date_read, n.obj_code, n.link_record,
           n.link_event_type, t.code, t.name, t.macro_dn
    from dbo.smu_desktop_notification as n
    join dbo.sys_users as u on u.id = n.uid and u.login = session_user
    left join dbo.smu_desktop_notification_event_type as t on t.link = n.link_event_type
    where n.date_read is null
    order by n.date_create, n.link;
$$;

-- Marks a message read (keeping the time it was first read) or unread again.
create function dbo.SMU_DESKTOP_NOTIFICATION_SET_READ(v_link integer, v_isread boolean) returns void
language sql as $$
    update dbo.smu_desktop_notification as n
    set date_read = case when v_isread then coalesce(n.date_read, now()) end
    where n.link = v_link;
$$;
