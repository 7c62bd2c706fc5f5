using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Allabex.Budget.DataPrimitivesParser
{
    /// <summary>
    /// Parses texts (such as the purpose of a payment) by templates built of data primitives. A
    /// primitive (table of primitives: name, pattern) is a named regular expression; a template (table
    /// of templates: name, template, and orders when the templates have an order) is a regular
    /// expression in which {NAME} stands for the primitive NAME. A text is parsed by the first template
    /// that matches all of it (case ignored, leading and trailing blanks dropped); each primitive the
    /// template names becomes a column of the result (NAME_2, NAME_3... when it is named again).
    /// Primitives may name other primitives, whose text is then matched without a column of its own.
    /// </summary>
    public class Parser
    {
        private static readonly Regex s_reference = new Regex(@"\{(?<name>[A-Za-zА-Яа-яЁё_][\wА-Яа-яЁё]*)\}", RegexOptions.Compiled);
        private static readonly ConcurrentDictionary<string, Regex> s_regexes = new ConcurrentDictionary<string, Regex>();

        private readonly DataTable m_templates;
        private readonly Dictionary<string, string> m_primitives;
        private readonly bool m_useCache;

        public Parser(DataTable templates, DataTable primitives) : this(templates, primitives, true)
        {
        }

        /// <summary>
        /// useCache keeps the compiled expressions of the templates for all parsers; without it every
        /// parser compiles its own (for templates that are being edited).
        /// </summary>
        public Parser(DataTable templates, DataTable primitives, bool useCache)
        {
            m_templates = templates;
            m_primitives = ReadPrimitives(primitives);
            m_useCache = useCache;
        }

        /// <summary>
        /// The values the first matching template takes from the text: a table named after the
        /// template with one row; null when no template matches.
        /// </summary>
        public DataTable ParseAndReturnDataTable(string text)
        {
            var rows = m_templates.Rows.Cast<DataRow>().Where(row => row.RowState != DataRowState.Deleted);
            if (m_templates.Columns.Contains("orders"))
                rows = rows.OrderBy(row => row["orders"] == DBNull.Value ? int.MaxValue : Convert.ToInt32(row["orders"]));

            foreach (var row in rows)
            {
                var columns = new List<string>();
                var pattern = Expand(Convert.ToString(row["template"]), m_primitives, columns, new Stack<string>(), true);
                var match = GetRegex(pattern).Match((text ?? string.Empty).Trim());
                if (!match.Success)
                    continue;

                var result = new DataTable(Convert.ToString(row["name"]));
                var values = result.NewRow();
                for (var i = 0; i < columns.Count; i++)
                {
                    result.Columns.Add(columns[i]);
                    values[i] = match.Groups["g" + i].Value;
                }
                result.Rows.Add(values);
                return result;
            }
            return null;
        }

        /// <summary>
        /// Checks a template (or a primitive's pattern) against the primitives: every primitive it names
        /// must exist, none may name itself (name, when given, is the name of what is checked) and the
        /// expression must be a valid regular expression.
        /// </summary>
        public static ParserCheckTemplateResult CheckTemplate(string template, DataTable primitives, string name)
        {
            var known = ReadPrimitives(primitives);
            var path = new Stack<string>();
            if (!string.IsNullOrEmpty(name))
            {
                known[name] = template;
                path.Push(name);
            }
            try
            {
                var pattern = Expand(template, known, new List<string>(), path, true);
                new Regex(pattern);
                return new ParserCheckTemplateResult { Success = true, Pattern = pattern };
            }
            catch (ParserException ex)
            {
                return new ParserCheckTemplateResult { Success = false, Message = ex.Message };
            }
            catch (ArgumentException ex)
            {
                return new ParserCheckTemplateResult { Success = false, Message = "Неверное регулярное выражение: " + ex.Message };
            }
        }

        private static Dictionary<string, string> ReadPrimitives(DataTable primitives)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var row in primitives.Rows.Cast<DataRow>().Where(row => row.RowState != DataRowState.Deleted))
                result[Convert.ToString(row["name"])] = Convert.ToString(row["pattern"]);
            return result;
        }

        /// <summary>
        /// The regular expression of the text with the primitives put in: at the top level each
        /// primitive is a numbered group (g0, g1, ...) whose column name is added to columns.
        /// </summary>
        private static string Expand(string text, Dictionary<string, string> primitives, List<string> columns, Stack<string> path, bool topLevel)
        {
            var result = new StringBuilder();
            var position = 0;
            foreach (Match reference in s_reference.Matches(text ?? string.Empty))
            {
                result.Append(text, position, reference.Index - position);
                position = reference.Index + reference.Length;

                var name = reference.Groups["name"].Value;
                if (path.Contains(name, StringComparer.OrdinalIgnoreCase))
                    throw new ParserException($"Циклическая ссылка на примитив {name}");
                if (!primitives.TryGetValue(name, out var pattern))
                    throw new ParserException($"Примитив {name} не найден");

                path.Push(name);
                var inner = Expand(pattern, primitives, columns, path, false);
                path.Pop();

                if (topLevel)
                {
                    var repeat = columns.Count(column => column.Equals(name, StringComparison.OrdinalIgnoreCase)
                                                         || Regex.IsMatch(column, "^" + Regex.Escape(name) + @"_\d+$", RegexOptions.IgnoreCase));
                    result.Append("(?<g").Append(columns.Count).Append('>').Append(inner).Append(')');
                    columns.Add(repeat == 0 ? name : name + "_" + (repeat + 1));
                }
                else
                {
                    result.Append("(?:").Append(inner).Append(')');
                }
            }
            result.Append(text, position, (text ?? string.Empty).Length - position);
            return result.ToString();
        }

        private Regex GetRegex(string pattern)
        {
            try
            {
                var anchored = "^(?:" + pattern + ")$";
                const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
                return m_useCache
                    ? s_regexes.GetOrAdd(anchored, key => new Regex(key, options | RegexOptions.Compiled))
                    : new Regex(anchored, options);
            }
            catch (ArgumentException ex)
            {
                throw new ParserException("Неверное регулярное выражение шаблона: " + ex.Message, ex);
            }
        }
    }
}
