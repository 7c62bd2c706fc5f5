using System.Linq;
using System.Xml.Linq;
using Allabex.Core.DomainObjects.Report;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// The user's variant of a report as XML: &lt;report code= name=&gt; with where it is made (&lt;info server= db=
    /// login=/&gt;, when the variant is stamped with it), its settings under
    /// &lt;nastrs&gt; (a &lt;nastr code= value=/&gt; each) and, unless left out, its further
    /// databases under &lt;dbs&gt; (a &lt;db server= name= varLink= varCode= varName=/&gt; each).
    /// </summary>
    public static class ReportUtils
    {
        public static string PrepareUserXML(ReportObjectUser reportObjectUser, bool withoutDataBases = false)
        {
            var report = new XElement("report", new XAttribute("code", reportObjectUser.Code ?? ""), new XAttribute("name", reportObjectUser.Name ?? ""),
                reportObjectUser.Info == null ? null : new XElement("info", new XAttribute("server", reportObjectUser.Info.ServerName ?? ""),
                    new XAttribute("db", reportObjectUser.Info.DBName ?? ""), new XAttribute("login", reportObjectUser.Info.LoginName ?? "")),
                new XElement("nastrs", reportObjectUser.Parameters.Select(p => new XElement("nastr", new XAttribute("code", p.Key), new XAttribute("value", p.Value ?? "")))));
            if (!withoutDataBases)
                report.Add(new XElement("dbs", reportObjectUser.DataBases.Select(db => new XElement("db", new XAttribute("server", db.ServerName ?? ""), new XAttribute("name", db.DbName ?? ""),
                    new XAttribute("varLink", db.VarLink), new XAttribute("varCode", db.VarCode ?? ""), new XAttribute("varName", db.VarName ?? "")))));
            return report.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// The settings part (&lt;nastrs&gt;) of a variant's XML; null when it has none.
        /// </summary>
        public static string GetNastrs(string xml) =>
            XElement.Parse(xml).Element("nastrs")?.ToString(SaveOptions.DisableFormatting);
    }
}
