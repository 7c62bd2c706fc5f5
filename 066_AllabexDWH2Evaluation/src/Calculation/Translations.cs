/*
 * Supplies the SQL fragments that expression functions translate into. The static methods are
 * string templates that wrap already-translated argument text in SQL syntax. The instance methods
 * also read the owning ParsingTree for its target Syntax or its schema. Code and SQL_NUM parse,
 * compile and translate a nested expression in a new ParsingTree using the owner's syntax, and
 * rethrow any compile error. Arguments are inserted as text just as they are given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Allabex.DWH2.Dynamic.Core.Evaluation;
using Allabex.DWH2.Evaluation.ParserTree;

namespace Allabex.DWH2.Evaluation.Calculation
{
    /// <summary>
    /// Класс образец для добавления новых функций транслитирования.
    /// </summary>
    internal class Translations
    {
        /// <summary>
        /// Дерево.
        /// </summary>
        private readonly ParsingTree _parsingTree;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="tree">Дерево.</param>
        internal Translations(ParsingTree tree)
        {
            // The tree supplies the target syntax for nested translation and date formatting, and
            // the schema used by Bpstatus.
            _parsingTree = tree;
        }

        // Транслитирование макросов вычисления 
        public string Code(string str)
        {
            EvaluationException error;
            // A separate tree is built for str; only the owner's Syntax is shared with it.
            var tr = new ParsingTree(str);
            tr.CreateTree();
            tr.IsServerExpression = true;
            // The server-expression flag is set only after CreateTree.
            tr.CompileTree(out error);
            if (error != null)
                throw error;
            string result = tr.TranslateTree(_parsingTree.Syntax);
            // The translated text loses its first and last characters and gets parentheses
            // instead, so a 7-character result keeps its 5 inner characters. A result shorter than
            // two characters makes Substring throw.
            return "(" + result.Substring(1, result.Length - 2) + ")";
        }

        // Преобразовать набор SQl-запроса в число для вычисления
        public string SQL_NUM(string str)
        {
            EvaluationException error;
            var tr = new ParsingTree(str);
            tr.CreateTree();
            // Same steps as Code, except IsServerExpression keeps its default.
            tr.CompileTree(out error);
            if (error != null)
                throw error;
            string result = tr.TranslateTree(_parsingTree.Syntax);
            return "(" + result.Substring(1, result.Length - 2) + ")";
        }

        // Проверка на пустоту
        public static string IsNull(string str)
        {
            return str + " IS NULL ";
        }

        // Блок If
        public static string Iif(string cond, string trueval, string falseval)
        {
            return string.Format(" (CASE WHEN {0} THEN {1} ELSE {2} END) ", cond, trueval, falseval);
        }

        // Блок Сумма по условию
        public static string Summaif(string cond, string value)
        {
            // Rows that fail cond add 0, so the sum covers only matching rows.
            return string.Format(" Sum(CASE WHEN {0} THEN {1} ELSE 0 END) ", cond, value);
        }

        // Блок Приведение к числу
        public static string Num(string str)
        {
            // numeric(10,5) holds 5 integer and 5 fractional digits. Larger values fail the cast
            // in SQL Server.
            return string.Format(" (CAST ({0} AS numeric(10,5))) ", str);
        }

        // Блок Concatenate
        public static string Concat(List<string> list)
        {
            // Joins the parts with the SQL Server + operator, so a, b, c gives (a + b + c).
            return "(" + String.Join(" + ", list) + ")";
        }

        // Блок  Substring
        public static string Substr(string str, string start, string len)
        {
            return string.Format(" SUBSTRING ({0}, {1}, {2}) ", str, start, len);
        }

        // Блок  Округление числа
        public static string Round(string number)
        {
            // A length of 0 rounds to whole units.
            return string.Format(" ROUND ({0}, 0) ", number);
        }

        // Блок  Перевод в строку
        public static string Str(object obj)
        {
            // A null obj leaves an empty operand inside CONVERT.
            return string.Format(" CONVERT(varchar(20), {0}) ", obj == null ? string.Empty : obj.ToString());
        }

        // Блок  Перевод в дату
        public static string Date(String str)
        {
            DateTime res;
            // Only exact dd.MM.yyyy input is rewritten as yyyyMMdd; anything else is returned
            // unchanged.
            if (DateTime.TryParseExact(str, "dd.MM.yyyy", new CultureInfo("ru-RU"), DateTimeStyles.None, out res))
            {
                return res.ToString("yyyyMMdd");
            }

            return str;
        }

        // Блок  Дата
        public static string Date(string year, string month, string day)
        {
            // Zero-pads each part into a yyyyMMdd number, so month "3" becomes "03" and year "7"
            // becomes "0007".
            return string.Format(" {0}{1}{2} ", year.PadLeft(4, '0'), month.PadLeft(2, '0'), day.PadLeft(2, '0'));
        }
        /// <summary>
        /// Turns an eight-digit yyyyMMdd attribute into a date: MsSql goes through varchar(8) to
        /// datetime, and Oracle through to_char and to_date. Any other syntax returns attr
        /// unchanged.
        /// </summary>
        public string AttributeDateFormat(string attr)
        {
            switch (_parsingTree.Syntax)
            {
                case ExpressionSyntax.MsSql: return string.Format("CONVERT(datetime,convert(varchar(8),{0}))", attr);
                case ExpressionSyntax.Oracle: return string.Format("to_date(to_char({0}, '99999999'), 'YYYYMMDD')", attr);
            }
            return attr;
        }
        // Блок Список
        public static string List(List<object> list)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" (");
            // Items are joined by commas using each item's ToString.
            sb.Append(String.Join(",", list));
            sb.Append(") ");
            return sb.ToString();
        }

        // Блок year
        public string Year(string date)
        {
            // The argument goes through AttributeDateFormat first, so YEAR gets a date rather than
            // a number.
            return string.Format(" YEAR({0}) ", AttributeDateFormat(date));
        }

        // Блок month
        public string Month(string date)
        {
            return string.Format(" MONTH({0}) ", AttributeDateFormat(date));
        }

        // Блок day
        public string Day(string date)
        {
            return string.Format(" DAY({0}) ", AttributeDateFormat(date));
        }

        // Блок Статус анкеты
        public string Bpstatus(string id)
        {
            // Puts the schema's DynamicDataTable in quotes and id as is into a call to
            // dbo.GetRemoteStatus.
            return string.Format(" (dbo.GetRemoteStatus('{0}', {1})) ", _parsingTree.EvalExpression.EvaluationModel.Schema.DynamicDataTable, id);
        }

        // Блок (минимум)
        public string First(string argument)
        {
            return string.Format("(MIN({0}))", argument);
        }

        // Блок Прибавление к дате
        public string Date_Add(string date, string y, string m, string d, string h, string min, string s)
        {
            // Treats date as a yyyyMMdd number: each year adds 10000, each month 100 and each day
            // 1. For example, y=1, m=2, d=3 adds 10203.
            var result = string.Concat("(", date, " + 10000 * ", y, " + 100 * ", m, " + ", d, ")");
            return result;
        }

        // Блок Date_Diff(x, y)
        public string Date_Diff(string x, string y)
        {
            // Both sides are converted to dates, with y as the start and x as the end. The result
            // is positive when x is later.
            return "DATEDIFF(day, " + AttributeDateFormat(y) + ", " + AttributeDateFormat(x) + ")";
        }
    }
}
