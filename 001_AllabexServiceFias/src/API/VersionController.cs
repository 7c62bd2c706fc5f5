/*
 * Serves GET api/version, combining the database version read from the update history through the
 * FIAS connection string with the assembly version. Errors are logged, and whatever the dictionary
 * holds so far is returned.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.ServiceFias.API
{
    /// <summary>
    /// Версия Api 
    /// </summary>
    [Route("api/[controller]")]
    public class VersionController : Controller
    {
        [HttpGet]
        public Dictionary<string, string> Get()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            try
            {
                LogFiles.Logger.Info("VersionController, начало выполнения");
                {
                    // With the API option off, an empty dictionary is returned before the history
                    // is read.
                    if (!ParametersConfig.OptionAPI)
                        return result;
                    HistoryInfo historyInfo = History.GetHistoryInfo(ParametersConfig.FiasConfig.ConnectionString);

                    // For example, VersionID 5 and TextVersion "x" give "версия 5 x".
                    result.Add("versionBD", $"версия {historyInfo.VersionID} {historyInfo.TextVersion}");
                    result.Add("version", ConstantAssemblies.VERSION);
                    LogFiles.Logger.Info("VersionController, конец выполнения");
                }
            }
            catch (Exception e)
            {
                var error = new System.Text.StringBuilder();
                // TargetSite may be null, hence the null-conditional. The log gets the message,
                // the method name and the stack trace on separate lines.
                error.AppendLine(e.Message).AppendLine(e.TargetSite?.Name).AppendLine(e.StackTrace);
                LogFiles.Logger.Error($"VersionController  {error}");
            }

            return result;
        }

        [HttpGet("{id}")]
        public string Get(int id)
        {
            return "";
        }

        [HttpPost]
        public void Post([FromBody] string value)
        {
        }

        [HttpPut("{id}")]
        public void Put(int id, [FromBody] string value)
        {
        }

        [HttpDelete("{id}")]
        public void Delete(int id)
        {
        }
    }
}
