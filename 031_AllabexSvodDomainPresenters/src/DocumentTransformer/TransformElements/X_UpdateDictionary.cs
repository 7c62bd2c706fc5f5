/*
 * Keeps a data row and the lookup rows matching its filter children in step, column by column. For
 * each processed row it resolves the filter values and selects the matching rows of the named
 * lookup table. For each listed lookup column it then either writes the row's value into those
 * lookup rows or copies the lookup value back into the row, depending on the direction. The k-th
 * lookup column is paired with the k-th entry of the field attribute, or failing that with the
 * k-th non-filter child element.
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
    [NameSpace("update-dictionary", "urn:allabex:svod:eod:transform")]
    public class X_UpdateDictionary : TransformXContainer, ITransformActionProcessRow
    {
        const string NAME = "update-dictionary";
        const string ATTR_NAME = "name";
        const string ATTR_DICT_FIELD = "dict-field";
        const string ATTR_FIELD = "field";

        readonly string m_dictName;
        /// <summary>
        /// These are parallel lists indexed by position: entry k of m_fields is the row side for
        /// entry k of m_dictFields. m_fields stays null when the field attribute is absent.
        /// </summary>
        readonly List<DocNavigator> m_dictFields;
        readonly List<DocNavigator> m_fields;
        private List<X_FilterInDict> m_filters;

        IEnumerable<X_FilterInDict> Filters { get { return m_filters ?? (m_filters = Elements().OfType<X_FilterInDict>().ToList()); } }

        public X_UpdateDictionary(XElement element): base(element)
        {
            var xAttribute = Attribute(ATTR_NAME);
            if (xAttribute == null)
            {
                throw new Exception("Не указано имя справочника");
            }
            m_dictName = xAttribute.Value;

            var xDictFieldAttribute = Attribute(ATTR_DICT_FIELD);
            if (xDictFieldAttribute == null || string.IsNullOrEmpty(xDictFieldAttribute.Value))
            {
                throw new Exception("Не указано имя колонки в справочнике");
            }
            var splt = xDictFieldAttribute.Value.Split(',');
            m_dictFields = splt.Select(s => new DocNavigator(s)).ToList();

            var xFieldAttribute = Attribute(ATTR_FIELD);
            if (xFieldAttribute != null)
            {
                splt = xFieldAttribute.Value.Split(',');
                m_fields = splt.Select(s => new DocNavigator(s)).ToList();
            }
        }

        public void Process(DataRow row, TransformDirection direction, TransformStatus status)
        {
            // A filter with a null or DBNull value matches no lookup row, so such a row updates
            // nothing and is left as it is.
            var filters = GetFilterExpr(row, status);
            // GetFilterExpr drops null-valued filters, so a smaller count means some filter lacked
            // a value. With two filters and one DBNull, 1 < 2, and the method returns before the
            // lookup table is touched.
            if (filters.Count < Filters.Count())
                return;

            var dictTable = GetDict(row, m_dictName);

            // With no filter children the expression is empty, so Select returns every lookup row
            // and all of them are processed.
            var dictRows = GetDictRows(dictTable, filters);

            var fieldsCount = m_dictFields.Count;
            foreach(var dr in dictRows)
                for (int k = 0; k < fieldsCount; k++)
                {
                    var columnName = m_dictFields[k].ColumnName;
                    if (!dictTable.Columns.Contains(columnName))
                        continue;

                    // NativeToSrc writes into each matching lookup row, with null stored as
                    // DBNull. The other direction copies into the row once per match, so with
                    // several matches the value from the last selected row remains.
                    if (direction == TransformDirection.NativeToSrc)
                        dr[columnName] = GetFromField(row, k, status) ?? DBNull.Value;
                    
                    else
                        SetToField(row, dr[columnName], k, status);
                }
        }

        /// <summary>
        /// The index is shared by both sources, so with dict-field Name,Code and field A, Code (k =
        /// 1) goes to Childs[1], not Childs[0]. When neither source covers i, nothing is written.
        /// </summary>
        void SetToField(DataRow row, object value, int i, TransformStatus status)
        {
            if (m_fields != null && m_fields.Count > i)
            {
                m_fields[i].SetValue(row, value);
                return;                
            }

            if (Childs.Count > i)
                Childs[i].SetValue(row, new[] {value}, status);
        }

        /// <summary>
        /// Follows the same index rule as SetToField. Only the first item of a child's value is
        /// used, and null is returned when no source covers i.
        /// </summary>
        object GetFromField(DataRow row, int i, TransformStatus status)
        {
            if (m_fields != null && m_fields.Count > i)
            {
                return m_fields[i].GetValue(row);
            }

            if (Childs.Count > i)
            {
                var value = Childs[i].GetValue(row, status);
                return value == null || value.Length == 0 ? null : value[0];
            }

            return null;
        }

        static DataTable GetDict(DataRow row, string name)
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

        static IEnumerable<DataRow> GetDictRows(DataTable dictTable, Dictionary<string, object> filters)
        {
            // Uses the same quoted-equality format as the dictionary element but has no key
            // condition; for example, {Region: 5, Kind: A} gives (Region = '5') and (Kind = 'A').
            var filter = string.Join(" and ", filters.Select(p => string.Format("({0} = '{1}')", p.Key, Convert.ToString(p.Value).Replace("'", "''"))).ToArray());

            return dictTable.Select(filter);
        }

        static SvodEODDocument GetDoc(DataRow row)
        {
            var dataSetPropDocSetRef = row.Table.DataSet.ExtendedProperties.Values.OfType<DataSetPropDocSetRef>().First();
            return (SvodEODDocument)dataSetPropDocSetRef.Document;
        }

        private Dictionary<string, object> GetFilterExpr(DataRow row, TransformStatus status)
        {
            return Filters
                .Select(f => f.GetFilterExpression(row, status))
                .Where(p => p.Value != null && p.Value != DBNull.Value)
                .ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>
        /// Filter children are excluded so they take no positions. The order of the remaining
        /// row-layer children decides which child serves which index.
        /// </summary>
        List<ITransformActionRowLayer> m_childs;
        private List<ITransformActionRowLayer> Childs
        {
            get
            {
                return m_childs ??
                       (m_childs =
                        Elements().OfType<ITransformActionRowLayer>().Where(e => !(e is X_FilterInDict)).ToList());
            }
        }
    }
}
