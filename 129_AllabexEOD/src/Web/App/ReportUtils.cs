using System.Xml.Linq;
using Allabex.Core.DomainObjects.Report;

namespace Allabex.EOD.Web.App;

public static class ReportUtils
{
    /// <summary>
    /// The user's report variant as XML: &lt;variant code= name=&gt; with a &lt;param name=&gt;value
    /// per parameter and, unless left out, a &lt;db server= name= varLink= varCode= varName=/&gt; per
    /// further database.
    /// </summary>
    public static string PrepareUserXML(ReportObjectUser reportObjectUser, bool withoutDataBases)
    {
        var variant = new XElement("variant", new XAttribute("code", reportObjectUser.Code ?? ""), new XAttribute("name", reportObjectUser.Name ?? ""),
            reportObjectUser.Parameters.Select(p => new XElement("param", new XAttribute("name", p.Key), p.Value ?? "")));
        if (!withoutDataBases)
            variant.Add(reportObjectUser.DataBases.Select(db => new XElement("db", new XAttribute("server", db.ServerName ?? ""), new XAttribute("name", db.DbName ?? ""),
                new XAttribute("varLink", db.VarLink), new XAttribute("varCode", db.VarCode ?? ""), new XAttribute("varName", db.VarName ?? ""))));
        return variant.ToString(SaveOptions.DisableFormatting);
    }
}
