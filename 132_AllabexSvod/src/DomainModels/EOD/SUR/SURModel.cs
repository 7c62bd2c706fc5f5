using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// The interagency message exchange (SUR): sends the RPN decisions and the answers to the
    /// exchange and keeps the register of state registration certificates loaded from the portal
    /// (dbo.sur_reestr, 031 sql/sur_reestr.sql).
    /// </summary>
    public class SURModel : ISimpleModel
    {
        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        /// <summary>Encoding of the messages of the exchange.</summary>
        public static readonly Encoding Encoding = Encoding.UTF8;

        public SURModel()
        {
        }

        public SURModel(DataSource dataSource)
        {
            DataSource = dataSource;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>Sends the updated preliminary decision to the exchange.</summary>
        public PutRPNPreliminaryDecisionOutputData PutRPNPreliminaryDecision(PutRPNPreliminaryDecisionInputObject input)
        {
            throw new NotSupportedException("The protocol of the interagency exchange (SUR) is shown in no file.");
        }

        /// <summary>Sends the referral to sanitary and quarantine control to the exchange.</summary>
        public PutRPNSanitaryControlResultOutputData PutRPNSanitaryControlResult(PutRPNSanitaryControlResultInputObject input)
        {
            throw new NotSupportedException("The protocol of the interagency exchange (SUR) is shown in no file.");
        }

        /// <summary>Checks the answer <paramref name="answerMessage"/> and sends it to the exchange as the answer <paramref name="link"/>.</summary>
        public void ValidateAndSendAnswer(SurSettings settings, RequestInfo request, string answerMessage, int link, string messageType)
        {
            throw new NotSupportedException("The protocol and schemas of the interagency exchange (SUR) are shown in no file.");
        }

        /// <summary>The highest ID of the register already kept (empty: none kept).</summary>
        public static string GetReestrId(IBackgroundHandler bgHandler, DataSource dataSource)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var result = dbAccess.ExecuteScalar(arguments.ConnectionSettings, null, null, CommandType.StoredProcedure, "dbo.sur_reestr_last_id");
            return result == null || result is DBNull ? string.Empty : result.ToString();
        }

        /// <summary>Keeps the entries of the register in <paramref name="data"/> (one row each, its ID in the column "d:ID"), each as JSON of its columns.</summary>
        public static void SaveReestr(IBackgroundHandler bgHandler, DataSource dataSource, DataTable data)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            foreach (DataRow row in data.Rows)
            {
                var values = new Dictionary<string, string>();
                foreach (DataColumn column in data.Columns)
                    values[column.ColumnName] = row[column] is DBNull ? null : row[column].ToString();
                dbAccess.ExecuteNonQuery(arguments.ConnectionSettings, null, null, CommandType.StoredProcedure, "dbo.sur_reestr_save",
                    dbAccess.CreateParameter("id", Convert.ToInt32(row["d:ID"])),
                    dbAccess.CreateParameter("data", System.Text.Json.JsonSerializer.Serialize(values)));
            }
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
