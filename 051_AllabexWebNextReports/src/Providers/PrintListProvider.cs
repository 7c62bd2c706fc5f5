/*
 * Builds a printable grid and starts printing it as a long task. PrepareData picks the data
 * source. It uses a relational outcome passed in directly, or one table of a cached
 * DocumentEditOutcome addressed as "key|index", or else a cached list read through listProvider.
 * It also produces a column list whose Type codes match that data. PrintGridContinueAsync then
 * loads the templates for the object code. If a template must still be chosen, it returns them
 * without printing; otherwise it fills the task arguments and a PrintServiceParam and hands them
 * to printProvider. Column types are reduced to the single-letter codes from
 * GetExpandedTypeCodeString.
 */
using System.Data;
using Allabex.Core.Extensions;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.Extensions;
using Allabex.Core.WebNext.Services.Long;
using Allabex.DbClient;
using Allabex.Json.Converters;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.List;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Models.Providers;
using Allabex.DbClient.DataSchema;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.Reports.DomainObjects.ReportManager.Enums;
using Allabex.WebNext.Reports.Extensions;
using Allabex.WebNext.Reports.Dto;
using Allabex.WebNext.Reports.Services;
using Allabex.WebNext.Reports.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Reports.Providers
{
    public class PrintListProvider
    {
        private readonly IUserSessionAccessor userSessionAccessor;
        private readonly ICacheStorage cacheStorage;
        private readonly IProxy<PrintAdapter> printProxy;
        private readonly IPrintProvider printProvider;
        private readonly ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider;
        private readonly BusinessPeriodProvider businessPeriodProvider;

        public PrintListProvider(IUserSessionAccessor userSessionAccessor,
                                 ICacheStorage cacheStorage,
                                 IProxy<PrintAdapter> printProxy,
                                 IPrintProvider printProvider,
                                 ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider,
                                 BusinessPeriodProvider businessPeriodProvider)
        {
            this.userSessionAccessor = userSessionAccessor;
            this.cacheStorage = cacheStorage;
            this.printProxy = printProxy;
            this.printProvider = printProvider;
            this.listProvider = listProvider;
            this.businessPeriodProvider = businessPeriodProvider;
        }

        private UserSession UserSession => userSessionAccessor.UserSession;

        /// <summary>
        /// The data and columns are resolved fully before any template lookup, so the template call
        /// and print run only after the cache has been read.
        /// </summary>
        public async Task<LongTaskInfo> PrintGridAsync(string cache, string objectCode, string clCode = null, List<string> listChecked = null, List<PrintColumn> columns = null, SchemableRelationalOutcome outcome = null, string cHeader = "", string cFooter = "", string bTotal = "1", string title = "", int? linkTemplate = null, bool polling = false, CancellationToken cancellationToken = default)
        {
            var (cols, data) = await PrepareData(cache, clCode, listChecked, columns, outcome, cancellationToken);

            return await PrintGridContinueAsync(objectCode, cols, cHeader, cFooter, bTotal, title, data, linkTemplate, polling, cancellationToken);
        }

        private async Task<Tuple<List<PrintColumn>, DataTable>> PrepareData(string cache, string clCode = null, List<string> listChecked = null, List<PrintColumn> columns = null, SchemableRelationalOutcome outcome = null, CancellationToken cancellationToken = default)
        {
            var data = new DataTable();
            if (columns == null) columns = new List<PrintColumn>();

            // The passed outcome is used only when cache is null or empty and the outcome holds at
            // least one table. Otherwise it is ignored and replaced by the list outcome further
            // down.
            if (string.IsNullOrEmpty(cache) && outcome is RelationalOutcome { Data.Tables.Count: > 0 })
            {
                data = ((RelationalOutcome)outcome).Data.Tables[0];
                columns = MergeColumns(columns, data);
                return Tuple.Create(columns, data);
            }

            // A cache such as "abc|2" gives splitter ["abc","2"], so table 2 of the
            // DocumentEditOutcome cached under "abc" is printed. If the second segment is not an
            // integer, the whole string falls through to the list path.
            if (cache != null && cache.Contains('|'))
            {
                var splitter = cache.Split('|');
                if (int.TryParse(splitter[1], out var alias))
                {
                    var editOutcome = await cacheStorage.GetAsync<DocumentEditOutcome>(UserSession.ClientId, splitter[0], cancellationToken);
                    // Rows are narrowed to the checked codes only when clCode and listChecked are
                    // both given; otherwise the cached table itself is printed.
                    data = GetCheckedFromDataTable(editOutcome.Data.Tables[alias], clCode, listChecked);
                    CorrectColumnsForList(editOutcome, ref columns);
                    return Tuple.Create(columns, data);
                }
            }

            // Checked records are preferred. When there are none, GetData(cache, 0, -1) replaces
            // the outcome and its rows are used instead.
            outcome = await listProvider.GetCheckRecords(cache, cancellationToken);

            if (outcome.Data.Tables[0].Rows.Count == 0)
            {
                outcome = await listProvider.GetData(cache, 0, -1, cancellationToken);
            }

            // If even that outcome has no rows, data stays the new empty DataTable with no
            // columns, while the columns are still derived from the schema.
            if (outcome.Data.Tables[0].Rows.Count > 0)
            {
                data = outcome.Data.Tables[0];
            }

            CorrectColumnsForList(outcome, ref columns);

            return Tuple.Create(columns, data);
        }

        /// <summary>
        /// The template list is requested for this object code and the current user's Id.
        /// PrepareTemplates then applies linkTemplate before NeedSelectTemplate is checked.
        /// </summary>
        private async Task<PrintOutcome> PrintListGetNameShablon(string objectCode, int? linkTemplate = null, CancellationToken cancellationToken = default)
        {
            var printOutcome = await printProxy.ExecuteAsync(a => a.PrintListGetNameShablonAsync(objectCode, UserSession.Id, cancellationToken), cancellationToken);

            printOutcome.PrepareTemplates(linkTemplate);

            return printOutcome;
        }

        private async Task<LongTaskInfo> PrintGridContinueAsync(string objectCode, List<PrintColumn> columns, string cHeader, string cFooter, string bTotal, string title, DataTable data, int? linkTemplate = null, bool polling = false, CancellationToken cancellationToken = default)
        {
            var user = UserSession;

            cHeader ??= string.Empty;
            cFooter ??= string.Empty;
            // Without a title, a new GUID string becomes the document name and the base of the
            // single result file name, giving "<guid>.xlsx".
            title = string.IsNullOrEmpty(title) ? $"{Guid.NewGuid()}" : title;

            var printOutcome = await PrintListGetNameShablon(objectCode, linkTemplate, cancellationToken);

            // When NeedSelectTemplate reports that a choice is needed, a completed LongTaskInfo
            // carrying DataTemplate is returned and nothing is printed or queued.
            if (printOutcome.NeedSelectTemplate(linkTemplate))
            {
                return new LongTaskInfo
                {
                    Completed = true,
                    Result = printOutcome.DataTemplate
                };
            }

            // The business period is fetched only once printing will really go ahead, after the
            // template check.
            var businessPeriod = await businessPeriodProvider.GetBusinessPeriodAsync(cancellationToken);

            printOutcome.TaskArguments.IsPrintList = true;
            printOutcome.TaskArguments.ReportBaseParameters.DocumentName = title;
            printOutcome.TaskArguments.ReportBaseParameters.RealDocumentName = title;
            printOutcome.TaskArguments.InputResultFiles = new List<string> { title + ".xlsx" };

            // Props and Formats are derived from the columns that PrepareData has already typed,
            // so their Type letters come from GetExpandedTypeCodeString.
            var listParam = new PrintServiceListParam
            {
                Code = objectCode,
                Footer = cFooter,
                Header = cHeader,
                Total = bTotal,
                Props = UtilsReport.GetColumnPropertiesList(columns),
                Formats = UtilsReport.GetColumnsFormats(columns),
            };

            var printServiceParam = new PrintServiceParam(PrintTypeEnum.ListSimple, user.DataSource)
            {
                PrintOutcome = printOutcome,
                ListParam = listParam,
                BusinessPeriod = businessPeriod,
                Data = new List<DataSet>
                {
                    new()
                    {
                        // A DataTable can belong to only one DataSet. The table taken from an
                        // outcome already belongs to that outcome's DataSet, so adding it directly
                        // would throw; the copy avoids that and leaves the source rows untouched.
                        Tables =
                        {
                            data.Copy()
                        }
                    }
                },
                Flags =
                {
                    DeleteBooks = true
                },
                Links2 = new List<string[]>()
            };

            return await printProvider.LongPrint(printServiceParam, title, polling, cancellationToken);
        }

        /// <summary>
        /// Корректируем колонки для печати списка
        /// </summary>
        /// <param name="outcome"></param>
        /// <param name="columns"></param>
        private void CorrectColumnsForList(SchemableRelationalOutcome outcome, ref List<PrintColumn> columns)
        {
            // Without a schema, or with an empty first column dictionary, columns are returned
            // unchanged, so an empty list stays empty.
            if (!(outcome?.DataSchema?.Count > 0))
            {
                return;
            }

            var columnSchemaDictionary = outcome.DataSchema[0].Columns;

            if (!(columnSchemaDictionary?.Count > 0))
            {
                return;
            }

            // Убираем из схемы temporary колонку checked для печати
            var checkedColumn = columnSchemaDictionary.ToList().Find(x => x.Value.ColumnName == "checked");
            if (checkedColumn.Key is not null)
            {
                columnSchemaDictionary.Remove(checkedColumn.Key);
            }

            // Если в колонки для печати не были переданы какие-либо данные,
            // то подтягиваем их из схемы аутката, иначе - корректируем то что передали
            if (columns.Count == 0)
            {
                // getting columns from provider
                var order = 0;
                // Name and Title are both the schema key, Order counts 0, 1, 2… in dictionary
                // enumeration order, and "checked" has already been removed above.
                columns = columnSchemaDictionary.Select(c => new PrintColumn
                {
                    Name = c.Key,
                    Title = c.Key,
                    Order = order++,
                    Type = GetExpandedTypeCodeString(c.Value.DataType2)
                }).ToList();
            }
            else
            {
                // Корректируем колонки
                // depending on data table (filtered)
                var checkedColumnIndex = columns.FindIndex(x => x.Name == "checked");
                // FindIndex and RemoveAt drop only the first column named "checked". Columns
                // absent from the schema keep whatever Type the caller sent.
                if (checkedColumnIndex != -1)
                {
                    columns.RemoveAt(checkedColumnIndex);
                }

                foreach (var column in columns)
                {
                    if (columnSchemaDictionary.TryGetValue(column.Name, out var columnSchema))
                    {
                        column.Type = GetExpandedTypeCodeString(columnSchema.DataType2);
                    }
                }
            }
        }

        /// <summary>
        /// Корректируем колонки темы таблицы потомка
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        private List<PrintColumn> MergeColumns(List<PrintColumn> columns, DataTable table)
        {
            // Mirrors CorrectColumnsForList but reads the DataTable itself. An empty list is built
            // from the table's columns with Caption as Title; otherwise only Type is updated on
            // matching names.
            if (columns == null) columns = new List<PrintColumn>();

            if (table == null)
            {
                return columns;
            }
            if (columns.Count == 0)
            {
                // Получаем колонки из таблицы
                var order = 0;
                columns.AddRange(table.Columns.Cast<DataColumn>()
                                       .Where(column => column != null)
                                       .Select(column => new PrintColumn
                                                         {
                                                             Name = column.ColumnName,
                                                             Title = column.Caption,
                                                             Order = order++,
                                                             Type = GetExpandedTypeCodeString(column.DataType)
                                                         }));
            }
            else
            {
                //Корректируем колонки переданные с клиента
                var columnsDictionary = table.Columns
                                             .Cast<DataColumn>()
                                             .ToDictionary(column => column.ColumnName);

                // Matching is by exact ColumnName key. Client columns not found in the table are
                // kept with their original Type.
                foreach (var printColumn in columns.Where(column => columnsDictionary.ContainsKey(column.Name)))
                {
                    printColumn.Type = GetExpandedTypeCodeString(columnsDictionary[printColumn.Name].DataType);
                }
            }

            return columns;
        }

        private string GetExpandedTypeCodeString(Type type)
        {
            // Converts the CLR type to an ExpandedTypeCode first, so DataTable columns and schema
            // DataType2 values share one mapping.
            return GetExpandedTypeCodeString(ExpandedTypeCodeTools.GetTypeCode(type));
        }

        private static string GetExpandedTypeCodeString(ExpandedTypeCode code)
        {
            // An Int64 or Decimal column becomes "N", a bool becomes "B", a DateTime becomes "D",
            // a Guid or TimeSpan becomes "Y", and anything else, such as a string, becomes "C".
            return code switch
            {
                ExpandedTypeCode.Byte
                    or ExpandedTypeCode.Decimal
                    or ExpandedTypeCode.Double
                    or ExpandedTypeCode.Int16
                    or ExpandedTypeCode.Int32
                    or ExpandedTypeCode.Int64
                    or ExpandedTypeCode.SByte
                    or ExpandedTypeCode.Single => "N",

                ExpandedTypeCode.Boolean => "B",

                ExpandedTypeCode.DateTime => "D",

                ExpandedTypeCode.Guid
                    or ExpandedTypeCode.TimeSpan => "Y",

                _ => "C"
            };
        }

        private static DataTable GetCheckedFromDataTable(DataTable dt, string clCode, List<string> listChecked)
        {
            // Если в таблице указано название колонки checked
            // более эффективный способ получить значение
            if (!string.IsNullOrEmpty(clCode) && listChecked != null && listChecked.Count != 0)
            {
                // Clone copies the schema without rows, so the result has the same columns as the
                // source but only the imported rows.
                var newDt = dt.Clone();

                // Every row is paired with every listed value and compared upper-cased, with a
                // null cell compared as "". A row whose cell equals two entries, such as "ab" with
                // ["AB","ab"], yields two pairs and is imported twice.
                var filtRows = dt.
                               AsEnumerable()
                               .SelectMany(a => listChecked, (a, b) => new { a, b })
                               .Where(a => (a.a.Field<object>(clCode)?.ToString() ?? "").ToUpper().Equals(a.b.ToUpper()))
                               .Select(a => a.a);

                foreach (var row in filtRows)
                {
                    newDt.ImportRow(row);
                }

                return newDt;
            }

            // Првоеряем в таблице только колонку checked
            // иначе - передаем таблицу напрямую
            return dt;
        }
    }
}
