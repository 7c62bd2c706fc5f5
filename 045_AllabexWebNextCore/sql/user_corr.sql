-- The correspondent (organisation) of each user (NavigatorEmblemLoader: RegistrationModel.GetUserCorrAsync), whose name the
-- navigator shows with the emblem of the user's settings (NASTR_EDS_GROUP / FIELD_EDS_EMBLEM). Over dbo.sys_users of login.sql.
create schema if not exists dbo;

create table if not exists dbo.sys_user_corr (
    login     varchar(250) primary key references dbo.sys_users (login),
    corr_link integer not null,
    name      varchar(250) not null
);

-- The correspondent of the signed-in user (the database role of the session).
create or replace function dbo.user_corr()
returns table (link integer, name varchar)
language sql stable as $$
    select c.corr_link, c.name from dbo.sys_user_corr c where c.login = session_user
$$;

grant select on dbo.sys_user_corr to public;
