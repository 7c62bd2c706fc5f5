/*
 * Gives portal-order format handlers shared helpers that run two stored procedures: one cancels an
 * order and one attaches a text message to it. Each helper has a string overload that parses the
 * order id and forwards to the long overload. The long overload binds the link, order id, payload
 * and an output Result parameter, runs the procedure on a new connection and reads Result back. A
 * Result of zero means success; any other value is logged as an order not found and reported as
 * false.
 */
using System.Data;
using System.Data.Common;
using System.Xml;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.Data.ORM;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.DomainObjects.Smev3.Global;
using Allabex.SMU.DomainObjects.Smev3.Global.Epgu;
using Allabex.SMU.DomainObjects.WS;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
using Allabex.SMU.KED.XML.Smev3.epgu.service.info;
using Allabex.SMU.KED.XML.Smev3.epgu.service.uns;
using Allabex.SMU.Utils.Compression;
using Allabex.SMU.XML;
using Allabex.SMU.XML.Serialization;
using Allabex.SMU.XML.XML;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU
{
    public abstract class PguXmlFormat : Smev3XmlFormat

    {
        protected PguXmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// orderId must be a decimal integer in long range; long.Parse throws on null, non-numeric
        /// text or overflow, before any database work starts.
        /// </summary>
        protected static bool ExecCancelRequestProc(SessionLogger logger, ConnectionSettings connectionSettings, int linkInReq, string orderId, string reason)
        {
            var orderIdLong = long.Parse(orderId);
            return ExecCancelRequestProc(logger, connectionSettings, linkInReq, orderIdLong, reason);
        }
        /// <summary>
        /// Returns true only when dbo.pgu_order_cancel sets Result to 0; for example, Result 1 logs
        /// an error with the order id and returns false.
        /// </summary>
        protected static bool ExecCancelRequestProc(SessionLogger logger, ConnectionSettings connectionSettings, int linkInReq, long orderId, string reason)
        {
            var arguments = new CommandArguments(connectionSettings);

            var dbLinkInReqParameter = DataProvider.CreateParameter(arguments, "LinkInReq", linkInReq);
            var dbOrderIdParameter = DataProvider.CreateParameter(arguments, "OrderId", orderId);
            var dbReasonParameter = DataProvider.CreateParameter(arguments, "Reason", reason);
            var dbResult = 0;
            // The initial 0 is only the starting value of the output parameter; the procedure's
            // value replaces it after execution.
            var dbResultParameter = DataProvider.CreateParameter(arguments, "Result", System.Data.ParameterDirection.Output, dbResult);
            using (var connection = DataProvider.GetOpenConnection(arguments))
            {
                DataProvider.ExecuteNonQuery(arguments, connection, CommandType.StoredProcedure, "dbo.pgu_order_cancel",
                    new[]
                    {
                        dbLinkInReqParameter,
                        dbOrderIdParameter,
                        dbReasonParameter,
                        dbResultParameter,
                    });
                // Result is read while the connection is still open inside the using block, which
                // disposes the connection on every exit path.
                dbResult = (int) dbResultParameter.Value;
                if (dbResult == 0) return true;
                logger.ErrorFormat("Не найдена заявка с OrderId = {0}", orderId);
                return false;
            }
        }

        /// <summary>
        /// Same parsing rule as the cancel overload: the id is parsed to long before anything is
        /// executed.
        /// </summary>
        protected static bool ExecTextRequestProc(SessionLogger logger, ConnectionSettings connectionSettings, int linkInReq, string orderId, string text)
        {
            var orderIdLong = long.Parse(orderId);
            return ExecTextRequestProc(logger, connectionSettings, linkInReq, orderIdLong, text);
        }
        /// <summary>
        /// Mirrors the cancel helper but calls dbo.pgu_order_message with a Text parameter; it
        /// returns true only for Result 0.
        /// </summary>
        protected static bool ExecTextRequestProc(SessionLogger logger, ConnectionSettings connectionSettings, int linkInReq, long orderId, string text)
        {
            var arguments = new CommandArguments(connectionSettings);

            var dbLinkInReqParameter = DataProvider.CreateParameter(arguments, "LinkInReq", linkInReq);
            var dbOrderIdParameter = DataProvider.CreateParameter(arguments, "OrderId", orderId);
            var dbTextParameter = DataProvider.CreateParameter(arguments, "Text", text);
            var dbResult = 0;
            var dbResultParameter = DataProvider.CreateParameter(arguments, "Result", System.Data.ParameterDirection.Output, dbResult);
            using (var connection = DataProvider.GetOpenConnection(arguments))
            {
                DataProvider.ExecuteNonQuery(arguments, connection, CommandType.StoredProcedure, "dbo.pgu_order_message",
                    new[]
                    {
                        dbLinkInReqParameter,
                        dbOrderIdParameter,
                        dbTextParameter,
                        dbResultParameter,
                    });
                dbResult = (int) dbResultParameter.Value;
                if (dbResult == 0) return true;
                logger.ErrorFormat("Не найдена заявка с OrderId = {0}", orderId);
                return false;
            }
        }
    }
}
