using System.Linq;
using System.Xml.Linq;
using Allabex.Core.DomainObjects.Report;
using Allabex.DbClient;

namespace Allabex.Reports.Core.DomainModels.Utils
{
    /// <summary>
    /// Reading the settings XML of a report (see ReportOutcome.GetXmlAndTypes).
    /// </summary>
    public static class ReportUtils
    {
        /// <summary>
        /// The user's variant the XML describes: the report's code, the variant's name and the value
        /// of each setting.
        /// </summary>
        public static ReportObjectUser GetUserVariant(string xml, ConnectionSettings connectionSettings)
        {
            var report = XElement.Parse(xml);
            return new ReportObjectUser
            {
                Code = (string)report.Attribute("code"),
                Name = (string)report.Attribute("name"),
                Parameters = report.Elements("nastr").ToDictionary(nastr => (string)nastr.Attribute("code"), nastr => (string)nastr.Attribute("value"))
            };
        }
    }
}
