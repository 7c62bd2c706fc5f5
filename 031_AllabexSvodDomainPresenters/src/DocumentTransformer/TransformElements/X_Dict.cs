/*
 * Translates a value through a named lookup table held on the document. When reading, the
 * element's own value is matched against the close-code column and replaced by the open-code value
 * of the single matching lookup row. When writing, the incoming value is matched against the
 * open-code column, a lookup row is added when none matches, and the base element receives that
 * row's close code. Filter children narrow both searches with extra column equalities, and
 * set-field children copy more lookup columns into the data row after a match.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.EOD.DomainObjects;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate.Elements;
using Allabex.Svod.DomainObjects.EOD;

namespace Allabex.Svod.DomainPresenters.DocumentTransformer.TransformElements
{
    [NameSpace("dictionary", "urn:allabex:svod:eod:transform")]
    public class X_Dict : X_Document
    {
        const string NAME = "dictionary";
        const string ATTR_NAME = "name";
        const string ATTR_OPEN_CODE = "open-code";
        const string ATTR_CLOSE_CODE = "close-code";
        const string ATTR_DICT = "dict";
        const string ATTR_IF_ABSENT = "if-absent";

        readonly string m_dictName;
        readonly string m_openCode;
        readonly string m_closeCode;
        readonly string m_dictTableName;
        private List<X_FilterInDict> m_filters;
        private List<X_SetFieldInDict> m_setFields;
        readonly IfAbsent m_ifAbsent;

        /// <summary>
        /// Both lists are built from the child elements on first access and then cached.
        /// </summary>
        IEnumerable<X_FilterInDict> Filters { get { return m_filters ?? (m_filters = Elements().OfType<X_FilterInDict>().ToList()); } }
        List<X_SetFieldInDict> SetFields { get { return m_setFields ?? (m_setFields = Elements().OfType<X_SetFieldInDict>().ToList()); } }

        public X_Dict(XElement element) : base(element)
        {
            var xName = Attribute(ATTR_NAME);
            if (xName == null)
            {
                throw new Exception("Не указано имя справочника");
            }
            m_dictName = xName.Value;

            var xOpenCode = Attribute(ATTR_OPEN_CODE);
            if (xOpenCode == null)
            {
                throw new Exception("Не указано имя колонки с открытым кодом");
            }
            m_openCode = xOpenCode.Value;

            var xCloseCode = Attribute(ATTR_CLOSE_CODE);
            if (xCloseCode == null)
            {
                throw new Exception("Не указано имя колонки с закрытым кодом");
            }
            m_closeCode = xCloseCode.Value;

            var xDict = Attribute(ATTR_DICT);
            if (xDict != null)
            {
                m_dictTableName = xDict.Value;
            }

            // An unrecognized if-absent value matches no case and leaves the field at its default,
            // IfAbsent.Null. A missing attribute selects ErrorMessage.
            var xIfAbsent = Attribute(ATTR_IF_ABSENT);
            if (xIfAbsent != null)
            {
                switch (xIfAbsent.Value)
                {
                    case "null":
                        m_ifAbsent = IfAbsent.Null;
                        break;
                    case "error-to-row":
                        m_ifAbsent = IfAbsent.ErrorToRow;
                        break;
                    case "error-message":
                        m_ifAbsent = IfAbsent.ErrorMessage;
                        break;
                }
            }
            else
            {
                m_ifAbsent = IfAbsent.ErrorMessage;
            }
        }

        /// <summary>
        /// Returns null when the base value is null, empty or DBNull. It also returns null when no
        /// single lookup row matches and the mode is Null or ErrorToRow.
        /// </summary>
        public override object[] GetValue(DataRow row, TransformStatus status)
        {
            var self = base.GetValue(row, status);
            if (self == null || self.Length == 0 || self[0] == null || self[0] == DBNull.Value)
                return null;
            
            var value = self[0];

            var dictTable = GetDict(row, m_dictName);
            if (!dictTable.Columns.Contains(m_openCode))
            {
                throw new Exception(string.Format("В справочнике {0} отсутствует поле {1}", m_dictName, m_openCode));
            }

            var filters = GetFilterExpr(row, status);

            // Passing false means a miss never adds a row here. A miss also covers the case where
            // more than one row matches.
            var dictRow = GetDictRow(dictTable, m_closeCode, value, filters, false);

            if (dictRow != null)
            {
                value = dictRow[m_openCode];
                SetFields.ForEach(s => s.SetField(row, dictRow, status));
                return new[] {value};
            }

            switch (m_ifAbsent)
            {
                case IfAbsent.Null:
                    return null;
                case IfAbsent.ErrorMessage:
                    // The message repeats the search expression, for example (Code = '7') and
                    // (Region = '5').
                    var filter = GetExpr(m_closeCode, value, filters);
                    throw new Exception(string.Format("В справочнике {0} нет ни одной записи, удовлетворяющей условию {1}", dictTable.TableName, filter));
                case IfAbsent.ErrorToRow:
                    return null;
            }
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// This is the inverse of GetValue: the open code is looked up and its close code is
        /// written through the base element. A null, empty or DBNull value writes nothing.
        /// </summary>
        public override void SetValue(DataRow row, object[] values, TransformStatus status)
        {
            if (values == null || values.Length == 0 || values[0] == null || values[0] == DBNull.Value)
                return;
            var value = values[0];

            var dictTable = GetDict(row, m_dictName);
            if (!dictTable.Columns.Contains(m_openCode))
            {
                throw new Exception(string.Format("В справочнике {0} отсутствует поле {1}", m_dictName, m_openCode));
            }

            var filters = GetFilterExpr(row, status);

            // Passing true lets an unknown open code add a new lookup row. Nothing is written only
            // when several rows already match, because GetDictRow then returns null.
            var dictRow = GetDictRow(dictTable, m_openCode, value, filters, true);

            if (dictRow == null)
                return;

            value = dictRow[m_closeCode];
            
            base.SetValue(row, new[] {value}, status);

            SetFields.ForEach(s => s.SetField(row, dictRow, status));
        }

        /// <summary>
        /// Public and static so a lookup table can be resolved by name from a row. It throws when
        /// the document, its dictionary list or the named table is missing.
        /// </summary>
        public static DataTable GetDict(DataRow row, string name)
        {
            var doc = GetDoc(row);
            if (doc == null)
            {
                throw new Exception("Не определен документ");
            }
            var dicts = doc.Dictionaries;
            if (dicts == null)
            {
                throw new Exception("Справочники не проинициализированы");
            }

            var table = dicts.FirstOrDefault(d => d.TableName == name);
            if (table == null)
            {
                throw new Exception("Не существует справочника '" + name + "'");
            }
            return table;
        }

        /// <summary>
        /// Returns the single row equal to value in columneName and to every filter value, or null
        /// when several rows match. On no match it returns null or a newly added row, depending on
        /// createNewRow.
        /// </summary>
        DataRow GetDictRow(DataTable dictTable, string columneName, object value,
                                        Dictionary<string, object> filters, bool createNewRow)
        {
            var filter = GetExpr(columneName, value, filters);
            var rows = dictTable.Select(filter);
            if (rows.Length == 0)
            {
                if (createNewRow)
                {
                    var newRow = dictTable.NewRow();
                    dictTable.Rows.Add(newRow);
                    newRow[columneName] = value;
                    
                    // Filter values are copied into the new row so the same search finds it next
                    // time; for example, filters {Region: 5} give the row Region = 5.
                    filters.ToList().ForEach(p => newRow[p.Key] = p.Value);

                    // A Guid close-code column gets a fresh Guid, and other types are left unset.
                    // The check is skipped when the search column is the close code itself, since
                    // it was just assigned.
                    if (m_closeCode != columneName && dictTable.Columns[m_closeCode].DataType == typeof(Guid))
                        newRow[m_closeCode] = Guid.NewGuid();

                    return newRow;
                }
                else
                    return null;
            }
            if (rows.Length > 1)
            {
                return null;
            }
            return rows[0];
        }

        /// <summary>
        /// Single quotes in values are doubled so they stay inside the literal. For example, column
        /// Code, value A'B and filters {Region: 5} give (Code = 'A''B') and (Region = '5').
        /// </summary>
        private static string GetExpr(string columneName, object value, Dictionary<string, object> filters)
        {
            string filter = string.Format("({0} = '{1}')", columneName, Convert.ToString(value).Replace("'", "''"));
            var filterFilters = string.Join(" and ", filters.Select(p => string.Format("({0} = '{1}')", p.Key, Convert.ToString(p.Value).Replace("'", "''"))).ToArray());
            
            if(!string.IsNullOrEmpty(filterFilters))
                filter = filter + " and " + filterFilters;
            
            return filter;
        }

        /// <summary>
        /// First throws when no DataSetPropDocSetRef is among the extended property values, and the
        /// cast throws for a document of another type.
        /// </summary>
        private static SvodEODDocument GetDoc(DataRow row)
        {
            var dataSetPropDocSetRef = row.Table.DataSet.ExtendedProperties.Values.OfType<DataSetPropDocSetRef>().First();
            return (SvodEODDocument)dataSetPropDocSetRef.Document;
        }
        /// <summary>
        /// Filters whose value is null or DBNull are dropped, so their condition is left out of the
        /// search. Two filters with the same name make ToDictionary throw.
        /// </summary>
        private Dictionary<string, object> GetFilterExpr(DataRow row, TransformStatus status)
        {
            return Filters
                .Select(f => f.GetFilterExpression(row, status))
                .Where(p => p.Value != null && p.Value != DBNull.Value)
                .ToDictionary(p => p.Key, p => p.Value);
        }

        enum IfAbsent
        {
            Null,
            ErrorToRow,
            ErrorMessage,
        }

        public static TransformXContainer Create(XElement element)
        {
            return new X_Dict(element);
        }

        public static XName GetXName(string baseNs)
        {
            return XName.Get(NAME, baseNs);
        }
    }
}
