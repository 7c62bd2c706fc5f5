/*
 * Serves GET api/state, returning the action recorded in the newest row of the FIAS log table
 * under "state" and the assembly version under "version". Any failure is logged, and an empty or
 * partial dictionary is returned instead of an error status.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Allabex.ServiceFias.Data;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.ServiceFias.API
{
    [Route("api/[controller]")]
    public class StateController : Controller
    {
        [HttpGet]
        public Dictionary<string, string> Get()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            try
            {
                LogFiles.Logger.Info("StateController, начало выполнения");
                // When the API option is off, the endpoint answers with an empty dictionary.
                if (!ParametersConfig.OptionAPI)
                    return result;

                // Sorting by link descending with limit 1 yields only the newest log row. If the
                // table is empty, Rows[0] throws and the catch returns an empty result.
                var dataTtable = DataProvider.ExecuteDataTable(FiasType.Fias, $"select * from log order by link desc limit 1");

                result.Add("state", dataTtable.Rows[0]["action"].ToString());
                result.Add("version", ConstantAssemblies.VERSION);
                LogFiles.Logger.Info("StateController, конец выполнения");
            }
            catch (Exception e)
            {
                var error = new StringBuilder();
                error.AppendLine(e.Message).AppendLine(e.TargetSite?.Name).AppendLine(e.StackTrace);
                LogFiles.Logger.Error($"StateController  {error}");
            }

            return result;
        }

        [HttpGet("{id}")]
        public string Get(int id)
        {
            return "";
        }

        [HttpPost]
        public void Post([FromBody]string value)
        {
        }

        [HttpPut("{id}")]
        public void Put(int id, [FromBody]string value)
        {
        }

        [HttpDelete("{id}")]
        public void Delete(int id)
        {
        }
    }
}
