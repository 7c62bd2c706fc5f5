/*
 * Reads the signatures of printed documents from dbo.eds_signatures for one object code and one or
 * more document links, turning each row into a CertInfo with its link, signer and signing day.
 * GetCertInfoAsync builds the link list, binds the code and the links as parameters, runs one
 * query ordered by sign_time and copies the rows in that order into a CertInfoListResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Reports.DomainObjects.Adapters
{
    /// <summary>
    /// Server side of the signatures of the documents printed: the signatures kept in
    /// dbo.eds_signatures (schema: 087_AllabexCore/sql/objects.sql).
    /// </summary>
    public class ReportSignListAdapter : BaseAdapter
    {
        public ReportSignListAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The signatures of the object's document (the link, else the links), oldest first.
        /// </summary>
        public async Task<CertInfoListResult> GetCertInfoAsync(ResportSignParam param, CancellationToken cancellationToken)
        {
            // A non-empty Link wins over Links; with neither, the array is empty, so no link can
            // match.
            var links = !string.IsNullOrEmpty(param.Link) ? new List<string> { param.Link } : param.Links ?? new List<string>();
            var code = Param("code", param.ObjCode ?? string.Empty);
            // Each link must be an integer string; int.Parse throws on any other text before the
            // query runs.
            var linkValues = Param("links", links.Select(link => int.Parse(link, CultureInfo.InvariantCulture)).ToArray());
            var table = await ExecuteDataTableAsync(CommandType.Text,
                "select link, signer, sign_time from dbo.eds_signatures where obj_code = " + DbAccess.GetParameterPlaceholder(code.ParameterName) +
                " and link = any(" + DbAccess.GetParameterPlaceholder(linkValues.ParameterName) + ") order by sign_time",
                1, cancellationToken, code, linkValues).ConfigureAwait(false);

            var result = new CertInfoListResult();
            foreach (DataRow row in table.Rows)
            {
                // Date keeps only day, month and year in dd.MM.yyyy form and drops the time of
                // signing.
                result.CertInfoList.Add(new CertInfo
                {
                    EdsLink = Convert.ToInt32(row["link"]),
                    Fio = row["signer"].ToString(),
                    Date = Convert.ToDateTime(row["sign_time"]).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture)
                });
            }
            return result;
        }
    }
}
