/*
 * Works out which rows of a cached list are checked and writes them into request identifiers as
 * parallel link and value lists. Each SetCheckedIdentifier overload fills in the object code on
 * the options and then calls GetCheckedTuple, which only unpacks GetChecked. GetChecked resolves
 * the close code, loads the checked records and maps each row to an [object, link] pair through
 * OutcomeToValues. The same CheckedOptions instance is changed along the way (ObjCode, clCode,
 * useDocObject), so a caller that reuses it sees the resolved values.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.WebNext.Core.Models.List;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.List
{
    public static class CheckedUtils<TAdapter, TIdentifier, TOutcome>
        where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        /// <summary>
        /// Fetches only when both Links and Values are null or empty, so identifiers that already
        /// carry data keep it. Afterwards, Links is cleared whenever Values has entries and
        /// TableLinks is empty, including when the caller supplied them.
        /// </summary>
        public static async Task SetCheckedIdentifier(ListProvider<TAdapter, TIdentifier, TOutcome> listProvider, ServiceModuleIdentifier identifier, string cacheList, CheckedOptions addParams, CancellationToken cancellationToken = default)
        {
            if ((identifier.Links == null || identifier.Links.Count == 0) && (identifier.Values == null || identifier.Values.Count == 0))
            {
                if (addParams == null)
                    addParams = new CheckedOptions();
                if (string.IsNullOrEmpty(addParams.ObjCode))
                    addParams.ObjCode = identifier.ObjectCode;
                (identifier.Links, identifier.Values) = await GetCheckedTuple(listProvider, cacheList, addParams, cancellationToken);
            }
            if (identifier.Values is not null && identifier.Values.Count > 0 && string.IsNullOrEmpty(identifier.TableLinks))
                identifier.Links = null;
        }

        /// <summary>
        /// Uses the same guard as the service-module overload, but takes the object code from
        /// FilterData.DocCode and never clears Links.
        /// </summary>
        public static async Task SetCheckedIdentifier(ListProvider<TAdapter, TIdentifier, TOutcome> listProvider, DocumentEditIdentifier identifier, string cacheList, CheckedOptions addParams, CancellationToken cancellationToken = default)
        {
            if ((identifier.Links == null || identifier.Links.Count == 0) && (identifier.Values == null || identifier.Values.Count == 0))
            {
                if (addParams == null)
                    addParams = new CheckedOptions();
                if (string.IsNullOrEmpty(addParams.ObjCode))
                    addParams.ObjCode = identifier.FilterData.DocCode;
                (identifier.Links, identifier.Values)= await GetCheckedTuple(listProvider, cacheList, addParams, cancellationToken);
            }
        }

        /// <summary>
        /// Has no guard: any existing Links and Values on the identifier are always overwritten.
        /// </summary>
        public static async Task SetCheckedIdentifier(ListProvider<TAdapter, TIdentifier, TOutcome> listProvider, DocumentListIdentifier identifier, string cacheList, CheckedOptions addParams, CancellationToken cancellationToken = default)
        {
            if (addParams == null)
                addParams = new CheckedOptions();
            if (string.IsNullOrEmpty(addParams.ObjCode))
                addParams.ObjCode = identifier.ObjectCode;
            (identifier.Links, identifier.Values) = await GetCheckedTuple(listProvider, cacheList, addParams, cancellationToken);
        }

        /// <summary>
        /// Item1 holds the links and Item2 holds the [object, link] value pairs.
        /// </summary>
        public static async Task<Tuple<List<string>, List<string[]>>> GetCheckedTuple(ListProvider<TAdapter, TIdentifier, TOutcome> listProvider, string cacheList, CheckedOptions addParams, CancellationToken cancellationToken = default)
        {
            ListCheckedDto dtoValues = await GetChecked(listProvider, cacheList, addParams, cancellationToken);
            return new(dtoValues.Links, dtoValues.Values);
        }

        public static async Task<ListCheckedDto> GetChecked(ListProvider<TAdapter, TIdentifier, TOutcome> listProvider, string cacheList, CheckedOptions addParams, CancellationToken cancellationToken = default)
        {
            // addParams must not be null here. With no cache list, or with useDocLink and a Link
            // set, the result is one pair and no outcome. For example, Link "42" gives Values
            // [[null, "42"]] and Links ["42"].
            if(string.IsNullOrEmpty(cacheList) || (addParams.useDocLink && addParams.Link != null))
            {
                return new(null, new List<string[]> { new string[] { null, addParams.Link } }, new() { addParams.Link });
            }

            // The close code is chosen in this order: the caller's clCode, then the settings'
            // CloseCode for ObjCode, then "link".
            if (string.IsNullOrEmpty(addParams.clCode))
            {
                var settings = await listProvider.GetSettingsAsync(addParams.ObjCode, cancellationToken);
                addParams.clCode = settings.CloseCode;
            }

            if (string.IsNullOrEmpty(addParams.clCode))
                addParams.clCode = "link";

            SchemableRelationalOutcome documentOutcome = await listProvider.GetCheckRecords(cacheList, cancellationToken);
            // If no rows are checked and recId is non-negative, the single record recId is loaded
            // instead, so the result is not empty. This load ignores the caller's cancellation
            // token.
            if(addParams.recId >= 0 && documentOutcome.Data.Tables[0].Rows.Count == 0)
                documentOutcome = await listProvider.GetData(new long[] { addParams.recId }, CancellationToken.None);

            var values = OutcomeToValues(documentOutcome, addParams, await listProvider.GetObjectLink(cacheList), cancellationToken);
            // Links are the second element of each pair, which is the close-code column value of
            // every row.
            var links = values.Select(t => t[1]).ToList();

            var dtoValues = new ListCheckedDto(documentOutcome, values, links)
            { CloseCode = addParams.clCode};

            return dtoValues;
        }

        /// <summary>
        /// Chooses the object field (objField or "object", with sys_object as the fallback when
        /// only that column exists). If that field is absent and ObjCode is set, or useDocObject is
        /// on, every row instead gets the single objectLink value and useDocObject is switched on.
        /// For example, with columns {sys_object, link}, a row (17, 5) becomes ["17", "5"].
        /// </summary>
        public static List<string[]> OutcomeToValues(SchemableRelationalOutcome outcome, CheckedOptions addParams, int? objectLink, CancellationToken cancellationToken)
        {
            var table = outcome.Data.Tables[0];
            string objectField = addParams.objField ?? "object";
            string objectValue = null;
            string objectCode = addParams.ObjCode;
            if (!addParams.useDocObject.IsOn() && table.Columns.Contains("sys_object") && !table.Columns.Contains(objectField))
            {
                objectField = "sys_object";
            }
            if ((!table.Columns.Contains(objectField) && !string.IsNullOrEmpty(objectCode)) || addParams.useDocObject.IsOn())
            {
                objectValue = addParams.objectLink ?? objectLink?.ToString();
                addParams.useDocObject = true;
            }
            return table.Rows.Cast<System.Data.DataRow>().Select(row => new[] { addParams.useDocObject.IsOn() ? objectValue : row[objectField].ToString(), row[addParams.clCode].ToString() }).ToList();
        }
    }
}
