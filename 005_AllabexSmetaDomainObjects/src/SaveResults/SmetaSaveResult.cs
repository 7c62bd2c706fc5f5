/*
 * Results of a save through a stored procedure. BaseSmetaSaveResult keeps only the error code.
 * SmetaSaveResult adds the procedure name, the first output table and the server info messages
 * joined by line breaks, as AdapterUtils.SaveAsync fills them.
 */
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Data;
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Utilities;

namespace Allabex.Smeta.DomainObjects.SaveResults
{
    [System.SerializableAttribute()]
    public class BaseSmetaSaveResult : ISaveResult, IDomainObject
    {
        public BaseSmetaSaveResult() { }
        public BaseSmetaSaveResult(int errorID)
        {
            this.ErrorID = errorID;
        }

        public int ErrorID {get; set;}
    }

    [System.SerializableAttribute()]
    public class SmetaSaveResult : BaseSmetaSaveResult
    {
        public DataTable ReportOutputTable { get; set; }
        public string StoredProcedureName { get; set; }
        public string PrintErrorMessage { get; set; }

        public SmetaSaveResult() { }
        public SmetaSaveResult(DataSet dataSet, string storedProcedureName, int errorID, IEnumerable<string> infoMessages)
        {
            this.SetOutputTable(dataSet);
            this.ErrorID = errorID;
            this.StoredProcedureName = storedProcedureName;

            if (infoMessages != null)
                PrintErrorMessage = StringHelper.ToString<string>(infoMessages, Environment.NewLine);
        }
    }

    public static class SaveResultMixin
	{
		public static void SetOutputTable(this SmetaSaveResult saveResult, DataSet dataSet)
        {
            // A null dataSet gives null, and a dataSet without tables gives an empty table.
            // Otherwise the result gets a copy of the first table, so later changes to the dataSet
            // do not reach it.
            saveResult.ReportOutputTable = dataSet == null ? null : dataSet.Tables.Count > 0 ? dataSet.Tables[0].Copy() : new DataTable();
        }
	}
}
