using System.Data;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Xsl;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The registration log (NRD) of the service modules: the protocol of a module record
    /// (dbo.nrd_log, xml) shown as html by the xslt template loaded for its object (dbo.nrd_xslt).
    /// </summary>
    public class NrdLogAdapter : BaseAdapter
    {
        public NrdLogAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The html of the protocol of the record <paramref name="link"/> of the object; an empty
        /// result when the record has no protocol or the object no template.
        /// </summary>
        public async Task<HtmlResult> GetProtocolAsync(CommandArguments arguments, int link, string objCode, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var obj = dbAccess.CreateParameter("obj", objCode);
            var lnk = dbAccess.CreateParameter("lnk", link);
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.Text,
                "select l.protocol, t.template from dbo.nrd_log l join dbo.nrd_xslt t on t.obj_code = l.obj_code " +
                $"where l.obj_code = {dbAccess.GetParameterPlaceholder(obj.ParameterName)} and l.link = {dbAccess.GetParameterPlaceholder(lnk.ParameterName)}",
                cancellationToken, obj, lnk).ConfigureAwait(false);
            if (table.Rows.Count == 0)
                return new HtmlResult();

            var transform = new XslCompiledTransform();
            using (var template = XmlReader.Create(new StringReader((string)table.Rows[0]["template"])))
                transform.Load(template);
            using var protocol = XmlReader.Create(new StringReader((string)table.Rows[0]["protocol"]));
            using var html = new StringWriter();
            transform.Transform(protocol, null, html);
            return new HtmlResult(html.ToString());
        }
    }
}
