-- The protocol of the scheduled synchronisation of the organisations with the register of budget-funded
-- institutions (132's SaveDataModel.SaveRUBPSyncResult), as dbo.save_egrul_sync_result (org_egrul.sql)
-- does for the legal-entity register. No part names it, so it is named after the job (PostgreSQL):
--   dbo.save_rubp_sync_result(v_xdata): writes the lines of the protocol (v_xdata: the XML of the data
--     set, one element per line with code and result) into dbo.org_sync_protocol (source RUBP).
-- Runs after org_rubp.sql (dbo.org_sync_protocol).
create or replace function dbo.save_rubp_sync_result(v_xdata text)
returns void
language sql as $$
    insert into dbo.org_sync_protocol (source, code, result)
    select 'RUBP', x.code, x.result
      from xmltable('/*/*' passing xmlparse(document v_xdata)
                    columns code text path 'code', result text path 'result') x;
$$;
