/*
 * Copies one column of a matched lookup row into the current data row: the column named by the
 * name attribute is read from the lookup row and passed to the base element's write. The
 * dictionary element calls SetField after it has found or created a lookup row, and the ordinary
 * row methods here do nothing.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate.Elements;

namespace Allabex.Svod.DomainPresenters.DocumentTransformer.TransformElements
{
    [NameSpace("dictionary.set-field", "urn:allabex:svod:eod:transform")]
    public class X_SetFieldInDict : X_Document
    {
        const string NAME = "dictionary.set-field";
        const string ATTR_NAME = "name";

        readonly string m_name;

        public X_SetFieldInDict(XElement element)
            : base(element)
        {
            var xName = Attribute(ATTR_NAME);
            if (xName == null)
            {
                throw new Exception("Не указано имя фильтрующего поля для справочника");
            }
            m_name = xName.Value;
        }

        public void SetField(DataRow row, DataRow dictRow, TransformStatus status)
        {
            // A lookup table without the named column is skipped silently rather than raising an
            // error.
            if (!dictRow.Table.Columns.Contains(m_name))
                return;
            var value = dictRow[m_name];
            // The value is passed unchanged, so a DBNull in the lookup row is forwarded to the
            // base write.
            base.SetValue(row, new[] {value}, status);
        }

        #region Overrides of ITransformActionRow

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
            return new X_SetFieldInDict(element);
        }

        public static XName GetXName(string baseNs)
        {
            return XName.Get(NAME, baseNs);
        }
    }
}
