/*
 * Supplies one equality condition for a lookup search: the column named by the name attribute,
 * paired with the value the base element yields for the current row. The dictionary and
 * update-dictionary elements collect these children and call GetFilterExpression, while the
 * ordinary row methods here do nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Linq;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate.Elements;

namespace Allabex.Svod.DomainPresenters.DocumentTransformer.TransformElements
{
    [NameSpace("dictionary.filter", "urn:allabex:svod:eod:transform")]
    public class X_FilterInDict : X_Document
    {
        const string NAME = "dictionary.filter";
        const string ATTR_NAME = "name";

        readonly string m_name;

        public X_FilterInDict(XElement element)
            : base(element)
        {
            var xName = Attribute(ATTR_NAME);
            if (xName == null)
            {
                throw new Exception("Не указано имя фильтрующего поля для справочника");
            }
            m_name = xName.Value;
        }

        /// <summary>
        /// A missing value is returned as null under the column name; the lookup element drops such
        /// pairs so that filter is not applied, the update element then updates no row.
        /// </summary>
        public KeyValuePair<string, object> GetFilterExpression(DataRow row, TransformStatus status)
        {
            // Only the first item of the base value is used, so ['5', 'x'] gives the pair (name,
            // '5').
            var value = base.GetValue(row, status);
            if (value == null || value.Length == 0 || value[0] == null || value[0] == DBNull.Value)
                return new KeyValuePair<string, object>(m_name, null);

            var val = value[0];
            return new KeyValuePair<string, object>(m_name, val);
        }

        #region Overrides of ITransformActionRow

        /// <summary>
        /// Returning null and ignoring writes keeps this element from reading or writing the row
        /// when it is handled as an ordinary row element. Its value is taken through
        /// GetFilterExpression instead.
        /// </summary>
        public override object[] GetValue(DataRow row, TransformStatus status)
        {
            return null;
        }

        public override void SetValue(DataRow row, object[] values, TransformStatus status)
        {
        }

        #endregion

        public static TransformXContainer Create(XElement element)
        {
            return new X_FilterInDict(element);
        }

        public static XName GetXName(string baseNs)
        {
            return XName.Get(NAME, baseNs);
        }
    }
}
