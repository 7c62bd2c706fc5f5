-- Access of the users to the routes of the business processes (BPMNLoader: BPMNAdapter.LoadOutcomeAsync):
-- the access flag of a login to a route (by its object and link); 0 and 1 let the user change the route
-- in the route editor, 2 and more open it read-only. A route with no row gives 0.
create schema if not exists dbo;

create table if not exists dbo.bpmn_route_access (
    obj_code    varchar(100) not null,
    link        varchar(100) not null,
    user_login  varchar(100) not null,
    access_flag integer not null,
    primary key (obj_code, link, user_login)
);

-- The signed-in login's access flag to the route v_clink of the object v_cobjcode.
create or replace function dbo.bpmn_route_access(v_cobjcode varchar, v_clink varchar)
returns integer
language sql stable as $$
    select coalesce((select a.access_flag from dbo.bpmn_route_access a
                     where a.obj_code = v_cobjcode and a.link = v_clink and a.user_login = session_user), 0)
$$;

grant select on dbo.bpmn_route_access to public;
