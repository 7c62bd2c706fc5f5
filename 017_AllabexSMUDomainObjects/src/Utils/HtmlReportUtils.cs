/*
 * Builds the parts a report viewer needs: an HTML header and footer placed around prepared report
 * text, and three DataTables named XmlData, XmlHeader and XmlColumns that carry the data, the
 * report parameters and the shown columns. GetHtmlResult creates an HtmlResult and passes it to
 * AddDefaultHeaderFooter. That method fills the header from the application context and the footer
 * with the current date and time. XMLData copies a source table, XMLHeader writes fixed code/value
 * rows, and XMLColumns turns column headers and grouping options into rows ordered by code. No
 * state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Allabex.Core;
using Allabex.Core.DomainObjects;

namespace Allabex.SMU.DomainObjects.Utils
{
    /// <summary>
    /// класс для работы с html отчетами:
    ///     генерация отчета
    ///     генерация xml данных
    /// </summary>
    public static class HtmlReportUtils
    {
        /// <summary>
        /// Заголовок графы
        /// </summary>
        [Serializable]
        public class XmlColumnHeader
        {        
            /// <summary>
            /// Код заголовка графы
            /// </summary>
            public string Code { get; private set; }

            /// <summary>
            /// Наименование заголовка графы
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Конструктор
            /// </summary>
            /// <param name="code"> Код заголовка графы </param>
            /// <param name="name"> Наименование заголовка графы </param>
            public XmlColumnHeader(string code, string name)
            {
                // Both values are required, and an empty string is rejected the same way as null,
                // with ArgumentNullException. The private setters keep a header unchanged after
                // construction.
                if (string.IsNullOrEmpty(code))
                {
                    throw new ArgumentNullException("code");
                }

                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentNullException("name");
                }

                Code = code;
                Name = name;
            }       
        }

        /// <summary>
        /// Графа
        /// </summary>
        private class XmlColumn
        {
            /// <summary>
            /// Row kind in XmlColumns: either a metadata code such as cDataDesc or cRepResult, or
            /// cShowFields for a displayed column.
            /// </summary>
            public string Code;

            /// <summary>
            /// Set only for cShowFields rows, where it holds the column code from
            /// XmlColumnHeader.Code.
            /// </summary>
            public string Name;

            public string Desc;

            /// <summary>
            /// Carries the payload of metadata rows; it stays null for cShowFields rows.
            /// </summary>
            public string Value;

            public string Style;

            /// <summary>
            /// Metadata rows use 0 and displayed columns count from 1, so within each code the rows
            /// keep their input order when sorted.
            /// </summary>
            public int Orders;

            /// <summary>
            /// One-letter format code chosen in XMLColumns from the column code: "d", "f" or "c".
            /// </summary>
            public string Type;

            public XmlColumn() { }

            public XmlColumn(string code, string value, int orders)
            {
                Code = code;
                Value = value;
                Orders = orders;
            }
        }

        #region HTML
        /// <summary>
        /// Генерация отчета
        /// </summary>
        /// <param name="caption">наименование</param>
        /// <param name="htmlText">подготовленый html отчет</param>
        /// <returns>результат отчета</returns>
        public static HtmlResult GetHtmlResult(string caption, string htmlText, int resultData)
        {
            // resultData goes to the HtmlResult constructor unchanged; the header and footer are
            // attached only after construction.
            var htmlResult = new HtmlResult(htmlText, resultData);

            AddDefaultHeaderFooter(caption, htmlResult);

            return htmlResult;
        }

        /// <summary>
        /// Формирование стандартных параметров отчета
        /// </summary>
        /// <param name="caption"> заголовок отчета </param>
        /// <param name="htmlResult"> HTML отчет </param>
        public static void AddDefaultHeaderFooter(string caption, HtmlResult htmlResult)
        {
            const string SHTML = "<html>\r\n" +
                                 "<head><meta http-equiv=content-type content=\"text/html; charset=windows-1251\">\r\n" +
                                 "<style>\r\n" +
                                 "body {font-family: courier new, courier; font-size: x-small; color: black;}\r\n" +
                                 "pre  {font-family: courier new, courier; font-size: x-small; color: black;}\r\n" +
                                 "h1   {font-size: small; margin: 0; padding: 2 2 4 2;}\r\n" +
                                 "hr   {height: 1; color: gray;}\r\n" +
                                 ".quote {background: #ddddff;}\r\n" +
                                 "\r\n" +
                                 "#warn {color: red;   font-weight: bold;}\r\n" +
                                 "#info {color: blue;  font-weight: bold;}\r\n" +
                                 "#good {color: green; font-weight: bold;}\r\n" +
                                 "#lock {color: gray;  font-weight: bold;}\r\n" +
                                 "#none {color: black;}\r\n" +
                                 "\r\n" +
                                 "table.grid {font-family: courier new, courier; font-size: x-small; border: 1 gray solid; width: 100%;}\r\n" +
                                 "th {color: black;}\r\n" +
                                 "tr.subtitle {background: #efefef;}\r\n" +
                                 "tr.odd  {background: white;}\r\n" +
                                 "tr.even {background: #efefff;}\r\n" +
                                 "td.cell {border: 0;}\r\n" +
                                 "\r\n" +
                                 "table.grid_in {font-family: courier new, courier; font-size: x-small; border: 1 gray solid; width: 100%;}\r\n" +
                                 "tr.title th {background: silver; color: black; border-bottom:1 gray solid; padding: 0 4 0 4;}\r\n" +
                                 ".hrefstyle {cursor:pointer; text-decoration:underline; color:blue;}\r\n" +
                                 ".error {color: #cc0000;}\r\n" +
                                 ".warn  {color: #999900;}\r\n" +
                                 ".succ  {color: #18a35a;}\r\n" +
                                 ".header {font-size:xx-small; text-align:right;}\r\n" +
                                 ".footer {font-size:xx-small}\r\n" +
                                 ".xlnum {mso-number-format:\\#\\,\\#\\#0\\.00; text-align:right;}\r\n" +
                                 "</style>\r\n" +
                                 "</head>\r\n" +
                                 "<body>\r\n" +
                                 "<hr><div class=header>";

            // One builder is reused: it first builds the header, then it is cleared and builds the
            // footer.
            var sb = new StringBuilder();
            sb.Append(SHTML);
            string titl = ApplicationContext.Current.ConnectionSettings.Title;

            string asmbl = string.Format(" {0}.", ApplicationContext.Current.AppAssemblyVersion);
            // When the project class is not built, vprg stays null and AppendFormat prints it as
            // nothing, so the header ends with the version label and no value.
            string vprg = ApplicationContext.Current.ProjectClassBuilt
                          ? ApplicationContext.Current.ProjectClass.ComplexVersion
                          : null;
            sb.AppendFormat("{0}{1} Версия ПК: {2}", titl, asmbl, vprg);
            // The caption is written into the H1 as given, without escaping.
            sb.AppendFormat("<BR/><H1>{0}</H1><HR/>", caption);
            sb.Append("</div>");
            htmlResult.HtmlHeader = sb.ToString();

            // Clears the header text so the footer starts from an empty builder; without this the
            // footer would repeat the whole header.
            sb.Length = 0;
            const string ERRSTR1 = "<br><br><div class=footer>";
            sb.Append(ERRSTR1);
            // Both values come from the clock at call time and use the current culture's short
            // date and time formats.
            sb.AppendFormat("Дата формирования: {0}<br>Время формирования: {1}",
                            DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString());
            const string ERRSTR2 =
                "</div>\r\n" +
                "</body>\r\n" +
                "</html>";
            sb.Append(ERRSTR2);
            htmlResult.HtmlFooter = sb.ToString();
        }
        #endregion
        #region XML

        /// <summary>
        /// Формирование XML компонента для вывода данных
        /// </summary>
        /// <param name="srcTable">исходный DataTable</param>
        /// <param name="columnHeader">заголовки граф</param>
        /// <returns> XmlData - таблица с результатом DataTable</returns>
        public static DataTable XMLData(DataTable srcTable, List<XmlColumnHeader> columnHeader)
        {
            // Returns null, not an empty table, when there is no source table or when the header
            // list is null or empty. Callers must handle that null.
            if (srcTable == null || columnHeader == null || columnHeader.Count == 0)
            {
                return null;
            }

            // Copy gives schema and rows in a new table, so renaming it does not touch the
            // caller's srcTable.
            var table = srcTable.Copy();
            table.TableName = "XmlData";

            // Every column is kept, group fields included; a header without a column is no error.

            return table;
        }

        /// <summary>
        /// Формированием XML компонента для вывода стандартных параметров отчета
        /// </summary>
        /// <param name="header"> заголовок отчета </param>
        /// <param name="footer"> комментарий отчета </param>
        /// <param name="result"> код результата отчета </param>
        /// <param name="parameters"> параметры отчета </param>
        /// <param name="data"> дополнительные данные для отчета </param>
        /// <returns> XmlHeader - таблица с результатом DataTable </returns>
        public static DataTable XMLHeader(
            string header = null,
            string footer = null,
            int result = 1,
            string parameters = null,
            string data = null)
        {
            // Uses a fixed three-column key/value layout: xmlheader is always DBNull, code names
            // the parameter, and value holds its text.
            var table = new DataTable("XmlHeader");
            table.Columns.Add("xmlheader", typeof(string));
            table.Columns.Add("code", typeof(string));
            table.Columns.Add("value", typeof(string));

            var sb = new StringBuilder();
            // The header HTML and the extra data share one value. With both empty the cRepHeader
            // row holds an empty string, but the row is still added.
            if (!string.IsNullOrEmpty(header))
            {
                sb.AppendFormat("<br/><h1>{0}</h1><hr/>", header);
            }

            if (!string.IsNullOrEmpty(data))
            {
                sb.Append(data);
            }

            // Always adds exactly four rows in this order: cRepHeader, cRepFooter, cRepResult,
            // cParameters. With the defaults, cRepResult is "1".
            table.Rows.Add(new object[] { DBNull.Value, "cRepHeader", sb.ToString() });
            table.Rows.Add(new object[] { DBNull.Value, "cRepFooter", footer });
            table.Rows.Add(new object[] { DBNull.Value, "cRepResult", result.ToString() });
            table.Rows.Add(new object[] { DBNull.Value, "cParameters", parameters });

            return table;
        }

        /// <summary>
        /// Формирование XML компонента для вывода названий графов
        /// </summary>
        /// <param name="header">Заголовок отчета</param>
        /// <param name="columnHeader">Список заголовков графов</param>
        /// <param name="groupBy">Перечень графов, по которым идет группировка (порядок определяет приоритет группировки)</param>
        /// <param name="groupHeader">Заголовок группировочных данных</param>
        /// <param name="result"> код результата отчета </param>
        /// <returns>XmlColumns - таблица с результатом DataTable</returns>
        public static DataTable XMLColumns(
            string header = null,
            List<XmlColumnHeader> columnHeader = null,
            string groupBy = null,
            string groupHeader = null,
            int? result = null)
        {
            var columns = new List<XmlColumn>();

            // Each optional argument adds a metadata row only when it is present; its payload goes
            // in Value and its Orders is 0.
            if (!string.IsNullOrEmpty(header))
            {
                columns.Add(new XmlColumn("cDataDesc", header, 0));
            }

            if (result != null)
            {
                columns.Add(new XmlColumn("cRepResult", result.Value.ToString(), 0));
            }

            if (!string.IsNullOrEmpty(groupBy))
            {
                // Commas become pipes, so a groupBy of "a,b" is stored as "a|b"; the list order
                // still sets the grouping priority.
                columns.Add(new XmlColumn("cGroupFields", groupBy.Replace(',', '|'), 0));
            }

            if (!string.IsNullOrEmpty(groupHeader))
            {
                columns.Add(new XmlColumn("cGroupDesc", groupHeader, 0));
            }

            // Style and type are derived from the column code. "time" anywhere sets no-wrap,
            // "date" anywhere gives type d, and a code starting with "sum" gives type f. All tests
            // ignore case.
            var timeRegEx = new Regex("time", RegexOptions.IgnoreCase);
            var dateRegEx = new Regex("date", RegexOptions.IgnoreCase);
            var sumRegEx = new Regex(@"^sum", RegexOptions.IgnoreCase);
            if (columnHeader != null && columnHeader.Count != 0)
            {
                int orders = 1;
                foreach (var header1 in columnHeader)
                {
                    string style = timeRegEx.Match(header1.Code).Success ? "white-space: nowrap;" : string.Empty;
                    // The date test runs first. So "DateSum" gives "d", "SumTotal" gives "f",
                    // "TotalSum" gives "c" because the sum test is anchored at the start, and
                    // "StartTime" gives "c" with no-wrap.
                    string type = dateRegEx.Match(header1.Code).Success ? "d" : sumRegEx.Match(header1.Code).Success ? "f" : "c";

                    var column = new XmlColumn
                                     {
                                         Code = "cShowFields", 
                                         Name = header1.Code,
                                         Desc = header1.Name,
                                         Value = null,
                                         Style = style,
                                         Type = type,
                                         Orders = orders++
                                     };
                    
                    columns.Add(column);
                }
            }

            var table = new DataTable("XmlColumns");
            table.Columns.Add("xmlcolumn", typeof(string));
            table.Columns.Add("code", typeof(string));
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("desc", typeof(string));
            table.Columns.Add("type", typeof(string));
            table.Columns.Add("value", typeof(string));
            table.Columns.Add("style", typeof(string));
            table.Columns.Add("orders", typeof(int));

            // Sorting by code puts all metadata first (cDataDesc, cGroupDesc, cGroupFields,
            // cRepResult), then cShowFields rows by Orders. OrderBy is stable, so rows with equal
            // code and order keep their insertion order.
            foreach (var column in columns.OrderBy(column => column.Code).ThenBy(column => column.Orders))
            {
                var row = table.NewRow();
                // Like the other tables, the first column is a placeholder and is always set to
                // DBNull.
                row["xmlcolumn"] = DBNull.Value;
                row["code"] = column.Code;
                row["name"] = column.Name;
                row["desc"] = column.Desc;
                row["type"] = column.Type;
                row["value"] = column.Value;
                row["style"] = column.Style;
                row["orders"] = column.Orders;
                table.Rows.Add(row);
            }

            return table;
        }
        #endregion XML
    }
}
