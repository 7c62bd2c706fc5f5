-- What the RPN steps of the interagency exchange send (031's RPNSURTasks.ExecuteStep2/ExecuteStep5 through
-- 132's LoadDataModel2.GetRPNSurSendParams): one row per record of an entity, with the ids and values of
-- the message. No part names this table or procedure: they are named here after the job. PostgreSQL.
create schema if not exists dbo;

create table if not exists dbo.rpn_sur_send_params (
    link                        integer not null,
    entity_id                   varchar(100) not null,
    message_id                  varchar(100),
    chain_message_id            varchar(100),
    preliminary_information_id  varchar(100),
    preliminary_result          text,
    preliminary_result_id       varchar(100),
    incident_id                 varchar(100),
    rpn_specialist_full_name    varchar(500),
    sanitary_check_result       text,
    sanitary_check_result_date_time varchar(50),
    primary key (link, entity_id)
);

create or replace function dbo.get_rpn_sur_send_params(v_link integer, v_entity_id text)
returns table ("MessageID" varchar, "ChainMessageID" varchar, "PreliminaryInformationID" varchar, "PreliminaryResult" text,
               "PreliminaryResultID" varchar, "IncidentID" varchar, "RPNSpecialistFullName" varchar, "SanitaryCheckResult" text,
               "SanitaryCheckResultDateTime" varchar)
language sql as $$
    select p.message_id, p.chain_message_id, p.preliminary_information_id, p.preliminary_result, p.preliminary_result_id,
           p.incident_id, p.rpn_specialist_full_name, p.sanitary_check_result, p.sanitary_check_result_date_time
    from dbo.rpn_sur_send_params p
    where p.link = v_link and p.entity_id = v_entity_id;
$$;
