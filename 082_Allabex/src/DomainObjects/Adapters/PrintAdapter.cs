using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.Reports.DomainObjects.Adapters
{
    /// <summary>
    /// Server side of printing: the templates of an object (table print_templates), their files
    /// (print_template_files), the data of the documents printed (the query of the object in
    /// print_objects), the template of a list print, and the template files the template manager lists,
    /// writes and deletes. Schema: 051_AllabexWebNextReports/sql.
    /// </summary>
    public class PrintAdapter : BaseAdapter
    {
        /// <summary>
        /// Template loaded by <see cref="PrepareTemplate"/>, put back into the loaded outcome by
        /// <see cref="CopyTemplate"/>.
        /// </summary>
        private PrintTemplate m_preparedTemplate;

        public PrintAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The templates of the object: as the table to choose from (LINK, CHECKED, SHABLON, ISBASE,
        /// OBJ_NAME) and as the list. A template named in the arguments is the only one. Without any
        /// template the print is stopped.
        /// </summary>
        public async Task<PrintOutcome> GetNameShablonsAsync(ShablonNameArgs args, CancellationToken cancellationToken)
        {
            var po = new PrintOutcome { ObjectCode = args.ObjCode, Code = args.ObjCode, ReportXml = args.ReportXml, UseReportXml = args.UseReportXml, SvodReportLink = args.SvodReportLink };
            var parameters = po.TaskArguments.ReportBaseParameters;
            parameters.ObjectCode = args.ObjCode;
            parameters.DocumentCode = args.ObjCode;
            parameters.DocumentName = args.Title;
            parameters.UserId = args.UserId;

            var table = new DataTable("templates");
            table.Columns.Add("LINK", typeof(int));
            table.Columns.Add("CHECKED", typeof(int));
            table.Columns.Add("SHABLON", typeof(string));
            table.Columns.Add("ISBASE", typeof(int));
            table.Columns.Add("OBJ_NAME", typeof(string));

            if (!string.IsNullOrEmpty(args.Shablon))
            {
                table.Rows.Add(0, 1, args.Shablon, 1, args.Title ?? args.Shablon);
            }
            else
            {
                var code = Param("code", args.ObjCode ?? string.Empty);
                var rows = await ExecuteDataTableAsync(CommandType.Text,
                    "select link, shablon, obj_name from print_templates where obj_code = " + DbAccess.GetParameterPlaceholder(code.ParameterName) + " order by link",
                    1, cancellationToken, code).ConfigureAwait(false);
                foreach (DataRow row in rows.Rows)
                    table.Rows.Add(Convert.ToInt32(row["link"]), rows.Rows.Count == 1 ? 1 : 0, row["shablon"].ToString(), 1, row["obj_name"].ToString());
            }

            po.DataTemplate = new DataSet();
            po.DataTemplate.Tables.Add(table);
            po.Templates = table.Rows.Cast<DataRow>().Select(row => new Template(row["SHABLON"].ToString()) { Title = row["OBJ_NAME"].ToString(), IsBase = true }).ToList();

            if (table.Rows.Count == 0)
            {
                po.TaskArguments.InputGenerateStatusCode = GenerateStatusEnum.STOP;
                po.TaskArguments.InputErrorText = "Не найден шаблон печати объекта " + args.ObjCode;
            }
            return po;
        }

        /// <summary>
        /// Loads the file of the chosen template (the checked row of the template table, else the
        /// first) into the data sets of the print, and keeps it for <see cref="CopyTemplate"/>.
        /// </summary>
        public void PrepareTemplate(PrintOutcome po)
        {
            var rows = po.DataTemplate?.Tables.Count > 0 ? po.DataTemplate.Tables[0].Rows.Cast<DataRow>().ToList() : new List<DataRow>();
            var row = rows.FirstOrDefault(r => Convert.ToInt32(r["CHECKED"]) == 1) ?? rows.FirstOrDefault();
            if (row == null)
                return;

            var name = row["SHABLON"].ToString();
            var shablon = Param("shablon", name);
            var files = DbAccess.ExecuteDataSet(DataSource.ConnectionSettings, null, null, CommandType.Text,
                "select data from print_template_files where shablon = " + DbAccess.GetParameterPlaceholder(shablon.ParameterName), 1, shablon);
            var data = files.Tables.Count > 0 && files.Tables[0].Rows.Count > 0 ? files.Tables[0].Rows[0]["data"] as byte[] : null;

            po.TemplateName = name;
            po.Templates = new List<Template> { new Template(name) { Title = row["OBJ_NAME"].ToString(), IsBase = Convert.ToInt32(row["ISBASE"]) == 1 } };
            if (data == null)
            {
                po.TaskArguments.InputErrorStatusCode = 1;
                po.TaskArguments.InputErrorText = "Не найден файл шаблона " + name;
                po.TaskArguments.InputProtocol.Add(po.TaskArguments.InputErrorText);
                return;
            }

            if (name.EndsWith(".rtf", StringComparison.OrdinalIgnoreCase))
                po.Templates[0].TemplateRTF = Encoding.UTF8.GetString(data);
            m_preparedTemplate = new PrintTemplate { Name = name, TemplateData = data };
            po.TaskArguments.ReportData.PrintDataSets.TemplateName = name;
            po.TaskArguments.ReportData.PrintDataSets.Template = m_preparedTemplate;
        }

        /// <summary>
        /// Puts the template prepared before the load back into the loaded outcome, when it came
        /// back without one.
        /// </summary>
        public void CopyTemplate(PrintOutcome po)
        {
            if (m_preparedTemplate == null || po.TaskArguments.ReportData.PrintDataSets.Template != null)
                return;
            po.TemplateName = m_preparedTemplate.Name;
            po.TaskArguments.ReportData.PrintDataSets.TemplateName = m_preparedTemplate.Name;
            po.TaskArguments.ReportData.PrintDataSets.Template = m_preparedTemplate;
        }

        /// <summary>
        /// Loads the data of the documents printed: the data given, else the rows the query of the
        /// object (print_objects.data_query, with the parameters @links, the first value of each
        /// link, and @user_id) returns. The object's dictionary becomes the settings (Nastr) of the print.
        /// </summary>
        public async Task<PrintOutcome> LoadDocAsync(PrintOutcome po, List<string[]> links, SerializableStringDictionary objDictionary, int userId, DataSet docData,
            CancellationToken cancellationToken)
        {
            var printData = po.TaskArguments.ReportData.PrintDataSets;
            if (docData != null)
            {
                printData.Data = docData;
            }
            else
            {
                var linkValues = (links ?? new List<string[]>()).Where(link => link?.Length > 0).Select(link => link[0]).ToArray();
                printData.Data = await RunDataQueryAsync(po, cancellationToken, ("links", linkValues), ("user_id", userId)).ConfigureAwait(false);
            }

            SetNastr(printData, objDictionary);
            return po;
        }

        /// <summary>
        /// Loads the data of a report printed: the rows the query of the report object (print_objects)
        /// returns with the parameters @user_id, @begin_date and @end_date (the business period),
        /// @params (the parameters cParams of the dictionary) and @links (none). The values of the
        /// report's controls and the dictionary become the settings (Nastr) of the print.
        /// </summary>
        public async Task<PrintOutcome> LoadReportAsync(PrintReportParams parameters, CancellationToken cancellationToken)
        {
            var po = parameters.PrintOutcome;
            if (po.TaskArguments.InputGenerateStatusCode == GenerateStatusEnum.STOP)
                return po;

            var dictionary = parameters.Dictionary ?? new SerializableStringDictionary();
            var period = parameters.BusinessPeriod;
            var printData = po.TaskArguments.ReportData.PrintDataSets;
            printData.Data = await RunDataQueryAsync(po, cancellationToken, ("user_id", parameters.UserId), ("begin_date", (object)period?.BeginDate ?? DBNull.Value),
                ("end_date", (object)period?.EndDate ?? DBNull.Value), ("params", dictionary.TryGetValue("cParams", out var cParams) ? cParams : string.Empty),
                ("links", Array.Empty<string>())).ConfigureAwait(false);

            var nastr = new SerializableStringDictionary();
            var controls = parameters.ReportOutcome?.ReportControls;
            if (controls != null)
            {
                foreach (var control in controls.ListCommonControls.Concat(controls.ListSystemControls))
                    nastr[control.Code] = control.Value;
            }
            foreach (var pair in dictionary)
                nastr[pair.Key] = pair.Value;
            SetNastr(printData, nastr);
            return po;
        }

        /// <summary>
        /// Runs the data query of the print's object with the named parameters (written "@name" in the
        /// query); without a query the print gets a critical error for the user and no data.
        /// </summary>
        private async Task<DataSet> RunDataQueryAsync(PrintOutcome po, CancellationToken cancellationToken, params (string Name, object Value)[] values)
        {
            var code = Param("code", po.ObjectCode ?? string.Empty);
            var query = await DbAccess.ExecuteScalarAsync(DataSource.ConnectionSettings, null, null, CommandType.Text,
                "select data_query from print_objects where obj_code = " + DbAccess.GetParameterPlaceholder(code.ParameterName), cancellationToken, code).ConfigureAwait(false);
            if (query == null || query is DBNull)
            {
                po.TaskArguments.InputGenerateStatusCode = GenerateStatusEnum.CriticalErrMsg;
                po.TaskArguments.InputErrorText = "Не задан запрос данных печати объекта " + po.ObjectCode;
                return null;
            }

            var text = query.ToString();
            var parameters = new List<System.Data.Common.DbParameter>();
            foreach (var (name, value) in values)
            {
                var parameter = Param(name, value);
                text = text.Replace("@" + name, DbAccess.GetParameterPlaceholder(parameter.ParameterName));
                parameters.Add(parameter);
            }
            return await ExecuteDataSetAsync(CommandType.Text, text, 1, cancellationToken, parameters.ToArray()).ConfigureAwait(false);
        }

        /// <summary>
        /// Makes the settings (Nastr) of the print one row of the given values, when there are any.
        /// </summary>
        private static void SetNastr(PrintData printData, SerializableStringDictionary values)
        {
            if (!(values?.Count > 0))
                return;
            var nastr = new DataTable("nastr");
            foreach (var key in values.Keys)
                nastr.Columns.Add(key, typeof(string));
            nastr.Rows.Add(values.Values.Cast<object>().ToArray());
            printData.Nastr = new DataSet();
            printData.Nastr.Tables.Add(nastr);
        }

        /// <summary>
        /// The templates of a document (LINK, OBJ_NAME, SHABLON), by link.
        /// </summary>
        public async Task<DataSetResult> GetNameTemplateDocAsync(string docCode, CancellationToken cancellationToken)
        {
            var code = Param("code", docCode ?? string.Empty);
            var data = await ExecuteDataSetAsync(CommandType.Text,
                "select link, obj_name, shablon from print_templates where obj_code = " + DbAccess.GetParameterPlaceholder(code.ParameterName) + " order by link",
                1, cancellationToken, code).ConfigureAwait(false);
            return new DataSetResult(data);
        }

        /// <summary>
        /// The templates of a list print of the object, for the user: the table to choose from (LINK,
        /// CHECKED, SHABLON, ISBASE, OBJ_NAME, by link, none checked) and no template taken yet; the
        /// caller takes the one chosen. With no template the list is printed as it is.
        /// </summary>
        public async Task<PrintOutcome> PrintListGetNameShablonAsync(string objectCode, int userId, CancellationToken cancellationToken)
        {
            var po = new PrintOutcome { ObjectCode = objectCode, Code = objectCode };
            var parameters = po.TaskArguments.ReportBaseParameters;
            parameters.ObjectCode = objectCode;
            parameters.DocumentCode = objectCode;
            parameters.UserId = userId;

            var table = new DataTable("templates");
            table.Columns.Add("LINK", typeof(int));
            table.Columns.Add("CHECKED", typeof(int));
            table.Columns.Add("SHABLON", typeof(string));
            table.Columns.Add("ISBASE", typeof(int));
            table.Columns.Add("OBJ_NAME", typeof(string));
            var code = Param("code", objectCode ?? string.Empty);
            var rows = await ExecuteDataTableAsync(CommandType.Text,
                "select link, shablon, obj_name from print_templates where obj_code = " + DbAccess.GetParameterPlaceholder(code.ParameterName) + " order by link",
                1, cancellationToken, code).ConfigureAwait(false);
            foreach (DataRow row in rows.Rows)
                table.Rows.Add(Convert.ToInt32(row["link"]), 0, row["shablon"].ToString(), 1, row["obj_name"].ToString());

            po.DataTemplate = new DataSet();
            po.DataTemplate.Tables.Add(table);
            return po;
        }

        /// <summary>
        /// Makes the template of a list print: the header text, a row of the titles of the visible
        /// columns, the data band with a mark of each visible column, with total "1" a row of the
        /// sums of the numeric columns, and the footer text. The column settings go to the settings
        /// (Nastr, table "columns") and the list data, when given, to the data of the print.
        /// </summary>
        public Task<PrintOutcome> GetSpisokPropAsync(PrintOutcome po, DataSet listData, string header, string footer, string total,
            List<string> names, List<string> widths, List<string> visibles, List<string> titles, List<string> types, CancellationToken cancellationToken)
        {
            var columns = new DataTable("columns");
            columns.Columns.Add("name", typeof(string));
            columns.Columns.Add("width", typeof(string));
            columns.Columns.Add("visible", typeof(string));
            columns.Columns.Add("title", typeof(string));
            columns.Columns.Add("type", typeof(string));
            for (var i = 0; i < names.Count; i++)
                columns.Rows.Add(names[i], widths[i], visibles[i], titles[i], types[i]);

            // A column is hidden only when its visibility says so; no visibility shows it.
            var shown = columns.Rows.Cast<DataRow>()
                .Where(row => !string.Equals(row["visible"] as string, "false", StringComparison.OrdinalIgnoreCase) && row["visible"] as string != "0")
                .ToList();

            var text = new StringBuilder();
            if (!string.IsNullOrEmpty(header))
                text.Append(header).Append('\n');
            text.Append(string.Join("\t", shown.Select(row => string.IsNullOrEmpty(row["title"] as string) ? row["name"] : row["title"]))).Append('\n');
            text.Append("[data]\n");
            text.Append(string.Join("\t", shown.Select(row => "{" + row["name"] + "}"))).Append('\n');
            text.Append("[/data]\n");
            if (total == "1")
                text.Append(string.Join("\t", shown.Select(row => IsNumeric(row["type"] as string) ? "{SUM(" + row["name"] + ")}" : string.Empty))).Append('\n');
            if (!string.IsNullOrEmpty(footer))
                text.Append(footer).Append('\n');

            var printData = po.TaskArguments.ReportData.PrintDataSets;
            printData.TemplateName = (po.Code ?? po.ObjectCode) + ".txt";
            printData.Template = new PrintTemplate { Name = printData.TemplateName, TemplateData = Encoding.UTF8.GetBytes(text.ToString()) };
            printData.Nastr = new DataSet();
            printData.Nastr.Tables.Add(columns);
            if (listData != null)
                printData.Data = listData;
            po.TemplateName = printData.TemplateName;
            po.TaskArguments.IsPrintList = true;
            return Task.FromResult(po);
        }

        private static bool IsNumeric(string type)
        {
            return type != null && new[] { "int", "integer", "number", "numeric", "decimal", "money", "float", "double" }.Any(t => type.StartsWith(t, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The template files of the template manager (print_template_files): name, and the objects whose
        /// print templates use the file (code, comma-separated).
        /// </summary>
        public Task<DataTable> GetTemplateFilesAsync(CancellationToken cancellationToken) =>
            ExecuteDataTableAsync(CommandType.Text,
                "select f.shablon as name, coalesce(string_agg(t.obj_code, ',' order by t.obj_code), '') as code from print_template_files f"
                + " left join print_templates t on t.shablon = f.shablon group by f.shablon order by f.shablon", 1, cancellationToken);

        /// <summary>
        /// The content of the template file; null when there is none of the name.
        /// </summary>
        public async Task<byte[]> GetTemplateFileAsync(string name, CancellationToken cancellationToken)
        {
            var shablon = Param("shablon", name);
            var table = await ExecuteDataTableAsync(CommandType.Text,
                "select data from print_template_files where shablon = " + DbAccess.GetParameterPlaceholder(shablon.ParameterName), 1, cancellationToken, shablon).ConfigureAwait(false);
            return table.Rows.Count > 0 ? table.Rows[0]["data"] as byte[] : null;
        }

        /// <summary>
        /// Writes the template file (replacing one of the same name).
        /// </summary>
        public Task<int> SaveTemplateFileAsync(string name, byte[] data, CancellationToken cancellationToken)
        {
            var shablon = Param("shablon", name);
            var content = Param("data", data);
            return ExecuteNonQueryAsync(CommandType.Text,
                "insert into print_template_files (shablon, data) values (" + DbAccess.GetParameterPlaceholder(shablon.ParameterName) + ", " + DbAccess.GetParameterPlaceholder(content.ParameterName)
                + ") on conflict (shablon) do update set data = excluded.data", cancellationToken, shablon, content);
        }

        /// <summary>
        /// Deletes the template file; the number of files deleted (0 or 1) comes back.
        /// </summary>
        public Task<int> DeleteTemplateFileAsync(string name, CancellationToken cancellationToken)
        {
            var shablon = Param("shablon", name);
            return ExecuteNonQueryAsync(CommandType.Text,
                "delete from print_template_files where shablon = " + DbAccess.GetParameterPlaceholder(shablon.ParameterName), cancellationToken, shablon);
        }
    }
}
