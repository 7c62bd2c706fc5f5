/*
 * Holds the settings a SMEV 3 worker runs with (mode, node ID, FTP logging and passive-IP fix
 * flags, log save type) on top of the database worker context, and adds them to the identifying
 * keys the base class builds.
 */
using System.Collections.Generic;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils;
using Allabex.Core;
using Allabex.Core.Logging;

namespace Allabex.SMEV.Service.Workers.Smev3
{
	public class Smev3WorkerContext : DbWorkerContext
	{
		public Smev3Mode Mode
		{
			get;
		}

		public string NodeId
		{
			get;
		}

		public bool FtpLoggingEnabled
		{
			get;
		}

		public bool FtpPasvIPFixEnabled
		{
			get;
		}

		public SessionLoggerSaveType LogSaveType
		{
			get;
		}

		public Smev3WorkerContext
		(
			string logStorePath,
			bool logCompress,
			ILogger externalLogger,
			string dbConnectionStringName,
			Smev3Mode mode,
			string nodeId,
			bool ftpLoggingEnabled,
			bool ftpPasvIPFixEnabled,
			SessionLoggerSaveType logSaveType
		)
		:
		base
		(
			logStorePath,
			logCompress,
			externalLogger,
			dbConnectionStringName
		)
		{
			Mode = mode;
			NodeId = nodeId;
			FtpLoggingEnabled = ftpLoggingEnabled;
			FtpPasvIPFixEnabled = ftpPasvIPFixEnabled;
			LogSaveType = logSaveType;
		}

		/// <summary>
		/// Extends the base dictionary with these five settings; Dictionary.Add throws if the base
		/// already holds any of these key names.
		/// </summary>
		public override Dictionary<string, object> GetIdKeys()
		{
			var result = base.GetIdKeys();

			result.Add("Smev3Mode", Mode);
			result.Add("NodeID", NodeId);
			result.Add("FtpLoggingEnabled", FtpLoggingEnabled);
			result.Add("FtpPasvIPFixEnabled", FtpPasvIPFixEnabled);
			result.Add("LogSaveType", LogSaveType);

			return result;
		}
	}
}
