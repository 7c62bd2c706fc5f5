/*
 * Checks that the table named by the name attribute exists in the document set's data, then stores
 * that name on the document as DictInitTableName.
 */
using System;
using System.Xml.Linq;
using Allabex.Core.DomainObjects;
using Allabex.Core.EOD.DomainObjects;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate.Elements;
using Allabex.Svod.DomainObjects.EOD;

namespace Allabex.Svod.DomainPresenters.DocumentTransformer.TransformElements
{
    /// <summary>Инициализация таблицы, в которой хранятся справочники для системного файла</summary>
    [NameSpace("dict-init-table", "urn:allabex:svod:eod:transform")]
    public class X_DictInitTable : TransformXContainer, ITransformActionDocLayer
    {
        const string NAME = "dict-init-table";
        const string ATTR_NAME = "name";
        readonly string m_tableName;

        public X_DictInitTable(XElement element)
            : base(element)
        {
            // The constructor rejects an element without the name attribute, so m_tableName is set
            // for every constructed instance.
            var xName = Attribute(ATTR_NAME);
            if (xName == null)
            {
                throw new Exception("Не указано имя таблицы для инициализации справочников");
            }
            m_tableName = xName.Value;
        }

        /// <summary>
        /// A null set or null Data is skipped silently, but a missing table throws before the type
        /// check, even for sets that are not EODDocument. An EODDocument is then cast to
        /// SvodEODDocument, so it must be of that type.
        /// </summary>
        public void Process(IRelationalOutcomeSet docSet, TransformDirection direction, TransformStatus status)
        {
            if (docSet == null || docSet.Data == null)
                return;
            if (!docSet.Data.Tables.Contains(m_tableName))
            {
                throw new Exception("Указание таблицы для инициализации справочников. Не существует таблицы '" + m_tableName + "'");
            }
            if (!(docSet is EODDocument))
                return;
            var doc = (SvodEODDocument) docSet;
            doc.DictInitTableName = m_tableName;
        }

        public static TransformXContainer Create(XElement element)
        {
            return new X_DictInitTable(element);
        }

        public static XName GetXName(string baseNs)
        {
            return XName.Get(NAME, baseNs);
        }
    }
}
