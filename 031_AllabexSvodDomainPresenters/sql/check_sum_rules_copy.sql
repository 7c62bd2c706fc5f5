-- The copy of control-sum rules of one form into another (the form designer and the form list copy the
-- rules the user picked), as 132's SaveDataModel.CopyInsideKSRules calls it over the rules of
-- check_sums.sql. No part names it, so it is named after the job (PostgreSQL, the arguments are named
-- v_<name>):
--   dbo.check_sum_rules_copy(v_link_form_source, v_link_form_destination, v_rules): adds to the destination
--     form a copy of each rule of the source form whose link is in v_rules (links separated by commas;
--     null: no rule picked, nothing is copied).
create schema if not exists dbo;

create or replace function dbo.check_sum_rules_copy(v_link_form_source integer, v_link_form_destination integer, v_rules text)
returns void
language sql as $$
    insert into dbo.check_sum_rule (entity_id, link_form, code, name, rule)
    select r.entity_id, v_link_form_destination, r.code, r.name, r.rule
      from dbo.check_sum_rule r
     where r.link_form = v_link_form_source
       and r.link_rule = any (string_to_array(v_rules, ',')::integer[]);
$$;
