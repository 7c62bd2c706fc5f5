using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Allabex.Core.DomainObjects.Report;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// A report opened for the user: its settings, handed on with a print.
    /// </summary>
    [Serializable]
    public class ReportOutcome
    {
        public Report.ReportControls ReportControls { get; set; } = new Report.ReportControls();

        /// <summary>
        /// Error the loading of the report gave; empty when it loaded.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// Viewer the user chose for the report; FromXml leaves the template's own.
        /// </summary>
        public Allabex.Reports.Core.Enums.Viewer Viewer { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Name of the active variant of the report.
        /// </summary>
        public string VariantName { get; set; }

        /// <summary>
        /// Settings of a layout (maket) report; null for a report of controls.
        /// </summary>
        public MaketSettingsOutcome MaketSettingsOutcome { get; set; }

        /// <summary>
        /// The settings the report is printed with as XML (&lt;report code name&gt;&lt;nastr code value/&gt;...),
        /// with the kind of each setting (code: "common" or "system") and the object code the print
        /// goes to: MAKET_GENERATOR with the user's variant of a layout, else the report's own code with
        /// the values of its controls. Null when the report has neither.
        /// </summary>
        public string GetXmlAndTypes(out Dictionary<string, string> nastrTypes, out string objCode)
        {
            nastrTypes = new Dictionary<string, string>();
            var user = MaketSettingsOutcome?.ReportObjectUser;
            if (user != null)
            {
                objCode = "MAKET_GENERATOR";
                var maket = new XElement("report", new XAttribute("code", user.Code ?? string.Empty), new XAttribute("name", user.Name ?? string.Empty));
                foreach (var parameter in user.Parameters)
                    maket.Add(new XElement("nastr", new XAttribute("code", parameter.Key), new XAttribute("value", parameter.Value ?? string.Empty)));
                return maket.ToString(SaveOptions.DisableFormatting);
            }

            objCode = ReportControls?.Code;
            if (string.IsNullOrEmpty(objCode))
                return null;
            var report = new XElement("report", new XAttribute("code", objCode), new XAttribute("name", ReportControls.ActiveVariant ?? string.Empty));
            foreach (var (controls, kind) in new[] { (ReportControls.ListCommonControls, "common"), (ReportControls.ListSystemControls, "system") })
            {
                foreach (var control in controls)
                {
                    report.Add(new XElement("nastr", new XAttribute("code", control.Code), new XAttribute("value", control.Value ?? string.Empty)));
                    nastrTypes[control.Code] = kind;
                }
            }
            return report.ToString(SaveOptions.DisableFormatting);
        }
    }
}
