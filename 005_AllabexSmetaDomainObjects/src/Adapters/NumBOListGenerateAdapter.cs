/*
 * Produces a DataSet from dbo.BUDG_OB_S for a list of strings. GenerateList stores the list under
 * a fresh Guid key through the inherited InsertSysLinks, runs the procedure with that key plus the
 * given link and object code, and removes the stored list with DeleteSysLinks. All three steps
 * share one open connection and the same @PRID parameter object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.DomainObjects.Results;
using Allabex.Meta.DomainObjects.Adapters;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    public class NumBOListGenerateAdapter : DocumentAdapter
    {
        public NumBOListGenerateAdapter(
            IAdapterContext context,
            SettingsAdapter settingsAdapter,
            HtmlReportHelper htmlReportHelper,
            RegistrationAdapter registrationAdapter,
            DocumentSettingsAdapter documentSettingsAdapter,
            ObjectsAdapter objectsAdapter)
            : base(
                context, 
                settingsAdapter, 
                htmlReportHelper, 
                registrationAdapter, 
                documentSettingsAdapter, 
                objectsAdapter)
        {
        }

        public DataSetResult GenerateList(CommandArguments arguments, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Arguments are positional: 0 a List<string>, 1 an int, 2 a string; a wrong type
            // throws on the cast before any connection opens.
            var list = (List<string>)arguments[0];
            int nLink = (int)arguments[1];
            string cObjCode = (string)arguments[2];

            using (var connection = GetDbAccess(arguments).GetOpenConnection(arguments))
            {
                // A new Guid per call gives each call its own @PRID key for the inserted list, the
                // procedure call and the cleanup.
                var prid = GetDbAccess(arguments).CreateParameter(arguments, "@PRID", Guid.NewGuid());

                DataSet dsResult;

                try
                {
                    this.InsertSysLinks(arguments, connection, prid, list);

                    dsResult = GetDbAccess(arguments).ExecuteDataSet(
                        arguments, 
                        connection,
                        System.Data.CommandType.StoredProcedure,
                        "dbo.BUDG_OB_S",
                        1, 
                        new DbParameter[]
                        {
                            prid,
                            GetDbAccess(arguments).CreateParameter(arguments, "@nLink", nLink),
                            GetDbAccess(arguments).CreateParameter(arguments, "@cObjCode", cObjCode)
                        });
                }
                finally
                {
                    // Cleanup runs in finally, so the inserted list is deleted whether the insert
                    // or the procedure succeeds or throws.
                    this.DeleteSysLinks(arguments, connection, prid);
                }

                return new DataSetResult(dsResult);
            }
        }
    }
}
