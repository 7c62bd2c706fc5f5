/*
 * Holds the per-worker settings of an SMEV 3 worker on top of the database worker context and adds
 * them to the identifying key set. All values are fixed in the constructor and are read only
 * afterwards.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using System.Collections.Generic;
using Allabex.SMEV.Utils.Web;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    public class Smev3WorkerContext : DbWorkerContext
    {
        public Smev3Mode Mode { get; }
        public string NodeId { get; }
        public bool FtpLoggingEnabled { get; }
        public bool FtpPasvIPFixEnabled { get; }
        public bool AckAllMessages { get; }
        public bool AckUnknownMessages { get; }
        public SmevClientProxySettings ProxySettings { get; }

        /// <summary>
        /// The log path and connection string name go to the base context; the rest are stored here
        /// as given.
        /// </summary>
        public Smev3WorkerContext(
            string logStorePath,
            string dbConnectionStringName,
            Smev3Mode mode,
            string nodeId,
            bool ftpLoggingEnabled,
            bool ftpPasvIPFixEnabled,
            bool ackAllMessages,
            bool ackUnknownMessages,
            SmevClientProxySettings proxySettings
            ) : 
            base(logStorePath, dbConnectionStringName)
        {
            Mode = mode;
            NodeId = nodeId;
            FtpLoggingEnabled = ftpLoggingEnabled;
            FtpPasvIPFixEnabled = ftpPasvIPFixEnabled;
            AckAllMessages = ackAllMessages;
            AckUnknownMessages = ackUnknownMessages;
            ProxySettings = proxySettings;
        }

        /// <summary>
        /// Extends the base key dictionary in place. Dictionary.Add throws ArgumentException on a
        /// duplicate key, so none of these names may already be added by the base class.
        /// </summary>
        public override Dictionary<string, object> GetIdKeys()
        {
            var dict = base.GetIdKeys();
            dict.Add("Smev3Mode", Mode);
            dict.Add("NodeID", NodeId);
            dict.Add("FtpLoggingEnabled", FtpLoggingEnabled);
            dict.Add("FtpPasvIPFixEnabled", FtpPasvIPFixEnabled);
            dict.Add("AckAllMessages", AckAllMessages);
            dict.Add("AckUnknownMessages", AckUnknownMessages);
            // LogSaveType is an inherited member, yet it is added here alongside the worker's own
            // keys.
            dict.Add("LogSaveType", LogSaveType);

            return dict;
        }
    }
}
