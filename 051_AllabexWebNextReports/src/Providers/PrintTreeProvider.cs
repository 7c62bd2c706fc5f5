/*
 * Builds a flat table from a navigation tree and sends it through the legacy print pipeline to
 * produce a report. Both public methods fill the same four-column table (first, name, pos, sort),
 * which can be narrowed to the nodes reachable from a set of starting links. They then get a print
 * outcome from BasePrintLegacyProvider and finish it through PrintLegacyProvider. PrintTreeAsync
 * takes its nodes directly from the caller. PrintCachedTreeAsync instead reloads a cached list
 * through ListProvider and rebuilds the tree with ListTreeAdapter.
 */
using System.Data;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.List;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Tree;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects;
using Allabex.WebNext.Reports.Utils;

namespace Allabex.WebNext.Reports.Providers
{
    public class PrintTreeProvider
    {
        public PrintTreeProvider(
            PrintLegacyProvider printLegacyProvider,
            BasePrintLegacyProvider basePrintLegacyProvider,
            ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider,
            ListTreeAdapter listTreeAdapter)
        {
            PrintLegacyProvider = printLegacyProvider;
            BasePrintLegacyProvider = basePrintLegacyProvider;
            ListProvider = listProvider;
            ListTreeAdapter = listTreeAdapter;
        }

        private PrintLegacyProvider PrintLegacyProvider { get; }

        private BasePrintLegacyProvider BasePrintLegacyProvider { get; }

        private ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> ListProvider { get; }

        private ListTreeAdapter ListTreeAdapter { get; }

        /// <summary>
        /// The links are used to filter the rows and are also passed on to GetPrintOutcomeAsync.
        /// The title fills the document name only if the outcome left it null. Whatever
        /// ReportFinishAsync returns is passed back unchanged.
        /// </summary>
        public async Task<object> PrintTreeAsync(
            ShablonNameArgs reportTemplateArgs,
            List<string[]> links,
            SerializableStringDictionary objDictionary,
            List<NavigationItem> nodes,
            string title,
            CancellationToken cancellationToken = default)
        {
            // This mutates the caller's args object, so the default template name stays set on it
            // after the call.
            reportTemplateArgs.Shablon ??= "rep_relation.xlt";
            var docData = GetDataFromTree(nodes, links, title);
            var po = await BasePrintLegacyProvider.GetPrintOutcomeAsync(
                reportTemplateArgs,
                links,
                objDictionary,
                docData,
                cancellationToken: cancellationToken);
            po.TaskArguments.ReportBaseParameters.DocumentName ??= title;
            var result = await PrintLegacyProvider.ReportFinishAsync(po, cancellationToken: cancellationToken);
            return result;
        }

        /// <summary>
        /// Returns a GeneratorResult with Error status, without throwing, when cache is empty, the
        /// cached outcome is not relational or has no tables, or no tree is built. An empty tree
        /// throws SoftException instead. Here links are plain strings, and an empty link list goes
        /// to the print outcome.
        /// </summary>
        public async Task<GeneratorResult> PrintCachedTreeAsync(
            string cache,
            string pattern,
            string rkey,
            string rup,
            ShablonNameArgs reportTemplateArgs,
            List<string> links,
            SerializableStringDictionary objDictionary,
            string title,
            CancellationToken cancellationToken = default)
        {
            reportTemplateArgs.Shablon ??= "rep_relation.xlt";
            if (!string.IsNullOrEmpty(cache))
            {
                DataSet? data = null;
                var outcome = await ListProvider.GetData(cache, 0, -1, cancellationToken) as SchemableRelationalOutcome;
                if (outcome?.Data != null && outcome.Data.Tables.Count != 0)
                {
                    data = outcome.Data;
                }

                if (data != null)
                {
                    var identifier = new DocumentListIdentifier
                    {
                        RelKey = rkey,
                        RelUp = rup,
                        Pattern = pattern,
                    };
                    var treeOutcome =
                        await ListTreeAdapter.BuildNavigationTreeOutcomeAsync(identifier, data, cancellationToken: cancellationToken);
                    if (treeOutcome?.Tree != null)
                    {
                        // A tree with no top-level nodes is treated as nothing to print and is
                        // thrown as a SoftException rather than producing an empty table.
                        if (treeOutcome.Tree.DirectChildren.Nodes.Count == 0)
                        {
                            throw new SoftException(LocalizableResources.PrintTreeProvider_PrintCachedTreeAsync_Нет_данных_для_печати);
                        }

                        var dt = new DataTable();
                        dt.Columns.Add("first", typeof(string));
                        dt.Columns.Add("name", typeof(string));
                        dt.Columns.Add("pos", typeof(int));
                        dt.Columns.Add("sort", typeof(int));
                        var sort = 0;
                        var links2 = new List<string>();
                        if (links != null && links.Count > 0)
                        {
                            // Where is evaluated lazily while links2 grows, so a link that appears
                            // more than once in links is added only once.
                            foreach (var documentLink in links.Where(documentLink => !links2.Contains(documentLink)))
                            {
                                links2.Add(documentLink);
                            }

                            // Expands links2 to a closure: each pass adds the SelfLink of every
                            // node whose Link is already present, and stops after a pass that adds
                            // nothing. Example: links ["A"] with nodes (Link A, SelfLink B) and
                            // (Link B, SelfLink C) gives links2 = A, B, C. Only new, non-empty
                            // SelfLinks are added, so the loop ends.
                            var loop = true;
                            while (loop)
                            {
                                var added = false;
                                foreach (var node in treeOutcome.Tree.All.Nodes.Where(node =>
                                             links2.Contains(node.Data.Link)
                                             && !links2.Contains(node.Data.SelfLink)
                                             && !string.IsNullOrEmpty(node.Data.SelfLink)))
                                {
                                    links2.Add(node.Data.SelfLink);
                                    added = true;
                                }

                                if (added == false)
                                {
                                    loop = false;
                                }
                            }
                        }

                        if (links2.Count > 0)
                        {
                            // "-1" is appended only when filtering is active, so nodes whose Link
                            // is "-1" are kept as well. An empty links2 means no filter, and every
                            // node is printed.
                            links2.Add("-1");
                        }

                        // Rows follow the order of Tree.All.Nodes. sort numbers them 0, 1, 2 and
                        // so on, and pos holds each node's Depth.
                        foreach (var node in treeOutcome.Tree.All.Nodes)
                        {
                            if (links2.Count != 0 && !links2.Contains(node.Data.Link))
                            {
                                continue;
                            }

                            var dr = dt.NewRow();
                            dr["first"] = title;
                            dr["name"] = ParseText(node.Data.Name);
                            dr["pos"] = node.Depth;
                            dr["sort"] = sort++;
                            dt.Rows.Add(dr);
                        }

                        var ds = new DataSet();
                        ds.Tables.Add(dt);
                        var po = await BasePrintLegacyProvider.GetPrintOutcomeAsync(
                            reportTemplateArgs,
                            new List<string[]>(),
                            objDictionary,
                            ds,
                            cancellationToken: cancellationToken);
                        var result = await PrintLegacyProvider.ReportFinishAsync(po, cancellationToken: cancellationToken);
                        return result;
                    }
                }
            }

            return new GeneratorResult() { Status = GenerateStatusEnum.Error };
        }

        /// <summary>
        /// Uses the same filtering and row layout as PrintCachedTreeAsync, with two differences.
        /// Each link is an array whose first element is the link value. pos comes from each node's
        /// Mark instead of a depth.
        /// </summary>
        private static DataSet GetDataFromTree(List<NavigationItem> nodes, List<string[]> links, string title)
        {
            var dt = new DataTable();
            dt.Columns.Add("first", typeof(string));
            dt.Columns.Add("name", typeof(string));
            dt.Columns.Add("pos", typeof(int));
            dt.Columns.Add("sort", typeof(int));
            var sort = 0;
            var links2 = new List<string>();
            if (links != null && links.Count > 0)
            {
                foreach (var documentLink in links.Where(documentLink => !links2.Contains(documentLink[0])))
                {
                    links2.Add(documentLink[0]);
                }

                var loop = true;
                while (loop)
                {
                    var added = false;
                    foreach (var node in nodes.Where(node =>
                                 links2.Contains(node.Link) && !links2.Contains(node.SelfLink) && !string.IsNullOrEmpty(node.SelfLink)))
                    {
                        links2.Add(node.SelfLink);
                        added = true;
                    }

                    if (added == false)
                    {
                        loop = false;
                    }
                }
            }

            if (links2.Count > 0)
            {
                links2.Add("-1");
            }

            foreach (var node in nodes)
            {
                if (links2.Count != 0 && !links2.Contains(node.Link))
                {
                    continue;
                }

                var dr = dt.NewRow();
                dr["first"] = title;
                dr["name"] = ParseText(node.Name);
                // The value is converted to the int column type. A null Mark falls back to "0",
                // which stores 0, and a value that can't convert makes the assignment throw.
                dr["pos"] = node.Mark ?? "0";
                dr["sort"] = sort++;
                dt.Rows.Add(dr);
            }

            var ds = new DataSet();
            ds.Tables.Add(dt);
            return ds;
        }

        /// <summary>
        /// Strips font markup from a node name for printing. A null name becomes an empty string.
        /// </summary>
        private static string ParseText(string text)
        {
            if (text == null)
            {
                return string.Empty;
            }

            text = text.Replace("&quot;", "\"").Replace("</font>", "");

            // Убираем теги и их атрибуты
            var parts = text.Split('<', '>');
            // Splitting on both brackets leaves each tag body as its own part; parts starting with
            // "font " are dropped and the rest are joined. Example: <font color=red>Acme</font>
            // becomes <font color=red>Acme, which splits into "", "font color=red", "Acme" and
            // yields Acme. Text without brackets is returned unchanged.
            return parts.Length > 1 ? parts.Where(part => part.StartsWith("font ") == false).Aggregate(string.Empty, (current, part) => current + part) : text;
        }
    }
}
