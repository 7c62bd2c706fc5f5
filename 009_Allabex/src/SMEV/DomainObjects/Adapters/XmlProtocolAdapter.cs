/*
 * Builds an XML protocol report in the database and returns it as HTML. One client runs four
 * stored procedures in a fixed order: header, column descriptions, row values, then the protocol
 * read. All four are keyed by the same ProtRID, and the DbCommandAdapter passed in renders the
 * final DataSet. Each step clears the client's parameters first, so each procedure receives only
 * its own. Row data is sent as one XML string produced by XmlSerializer.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.Utils.Extensions;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.DomainObjects.Adapters
{
    public class XmlProtocolAdapter : BaseAdapter
    {
        private readonly KsDbClientFactory m_ksDbClientFactory;
        /// <summary>
        /// Used only for its GetHtmlCodeAsync, called with a client this class opened.
        /// </summary>
        private readonly DbCommandAdapter m_commandAdapter;

        public XmlProtocolAdapter(
            IAdapterContext context,
            KsDbClientFactory ksDbClientFactory,
            DbCommandAdapter commandAdapter)
            : base(context)
        {
            m_ksDbClientFactory = ksDbClientFactory;
            m_commandAdapter = commandAdapter;
        }


        public async Task<HtmlResult> GetXmlProtocolAsync(
            CommandArguments arguments,
            XmlProtArgs args,
            CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken)
                .ConfigureAwait(false);

            // An empty ProtRID is replaced by a new Guid on the caller's own args object, so the
            // caller can read the generated id afterwards. Every following step uses this value,
            // which ties the header, columns and values together.
            if (args.ProtRID == Guid.Empty) args.ProtRID = Guid.NewGuid();

            var headerArgs = new XmlHeaderArgs
            {
                ProtRID = args.ProtRID,
                Header = args.Header,
                Data = args.HeaderData,
                Result = args.Result
            };

            await XmlHeaderAsync(client, headerArgs).ConfigureAwait(false);

            var descColumnsArgs = new XmlDescColumnsArgs
            {
                ProtRID = args.ProtRID,
                Header = args.Header,
                Columns = args.Columns
            };
            await XmlDescColumnsAsync(client, descColumnsArgs).ConfigureAwait(false);

            var valColumnsArgs = new XmlValColumnsArgs
            {
                ProtRID = args.ProtRID,
                Data = args.Data
            };
            await XmlValColumnsAsync(client, valColumnsArgs).ConfigureAwait(false);

            // Runs last because it reads what the three earlier procedures stored under ProtRID.
            var htmlData = await XmlGetProtocolAsync(client, args.ProtRID).ConfigureAwait(false);

            var htmlResult = await m_commandAdapter.GetHtmlCodeAsync(client, htmlData).ConfigureAwait(false);
            return htmlResult;
        }

        private async Task XmlHeaderAsync(KsDbClientAsync client, XmlHeaderArgs args)
        {
            client.ClearParameters();
            client.AddParameter("Header", args.Header);
            client.AddParameter("Data", args.Data);
            client.AddParameter("Result", args.Result);
            client.AddParameter("ProtRID", args.ProtRID);

            await client.ExecuteNonQuerySpAsync("dbo.XmlHeader").ConfigureAwait(false);
        }

        private async Task XmlDescColumnsAsync(KsDbClientAsync client, XmlDescColumnsArgs args)
        {
            client.ClearParameters();
            client.AddParameter("ProtRID", args.ProtRID);
            client.AddParameter("Header", args.Header);
            // Keys and values come from the same collection, so the two comma lists line up by
            // position: {"a":"A","b":"B"} sends "a,b" and "A,B". A null Columns sends null for
            // both.
            var columns = args.Columns?.Keys.Join(",");
            var columnHeaders = args.Columns?.Values.Join(",");
            client.AddParameter("Columns", columns);
            client.AddParameter("ColumnHeaders", columnHeaders);

            await client.ExecuteNonQuerySpAsync("dbo.XmlDescColumns").ConfigureAwait(false);
        }

        private async Task XmlValColumnsAsync(KsDbClientAsync client, XmlValColumnsArgs args)
        {
            client.ClearParameters();
            client.AddParameter("ProtRID", args.ProtRID);

            string dataXml = GetXmlProtocolString(args.Data);
            client.AddParameter("DataXml", dataXml);

            await client.ExecuteNonQuerySpAsync("dbo.XmlValColumns").ConfigureAwait(false);
        }

        /// <summary>
        /// Serializes the row data with XmlSerializer, leaving out the XML declaration, and returns
        /// the text. Null data returns null, which gives a null DataXml parameter.
        /// </summary>
        private static string GetXmlProtocolString(XmlProtData data)
        {
            if (data is null) return null;

            var writerSettings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Encoding = Encoding.UTF8
            };

            var xmlSerializer = new XmlSerializer(typeof(XmlProtData));
            using var stringWriter = new StringWriter();
            using var xmlWriter = XmlWriter.Create(stringWriter, writerSettings);
            xmlSerializer.Serialize(xmlWriter, data);
            var result = stringWriter.ToString();

            return result;
        }

        private async Task<DataSet> XmlGetProtocolAsync(KsDbClientAsync client, Guid protRID)
        {
            client.ClearParameters();
            client.AddParameter("ProtRID", protRID);

            var htmlData = await client.ExecuteDataSetSpAsync("dbo.XmlGetProtocol", 0).ConfigureAwait(false);
            return htmlData;
        }
    }
}
