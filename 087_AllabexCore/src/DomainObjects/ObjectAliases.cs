using System;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The tables of an object's document: for each, its place in the document (order, from 1), its
    /// name and the columns that key its rows.
    /// </summary>
    [Serializable]
    public class ObjectAliases
    {
        /// <summary>
        /// One table of the document.
        /// </summary>
        [Serializable]
        public class Alias
        {
            /// <summary>
            /// Place of the table in the document, from 1.
            /// </summary>
            public int Order { get; set; }

            /// <summary>
            /// Name of the table.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Column that keys the rows of the table.
            /// </summary>
            public string KeyField { get; set; }

            /// <summary>
            /// Column with the close code of a row, and the column that tells rows with the same code apart.
            /// </summary>
            public string CloseCode { get; set; }

            public string CloseCodeUnique { get; set; }

            /// <summary>
            /// Kind of the table ("images": attached files, uploaded to the storage when saved).
            /// </summary>
            public string Type { get; set; }

            /// <summary>
            /// Link of the table's rows to the rows of its parent table; null for a table with no parent.
            /// </summary>
            public AliasRelation Relation { get; set; }

            /// <summary>
            /// The database table the rows of the table are saved in: the table of its name.
            /// </summary>
            [Newtonsoft.Json.JsonIgnore]
            [System.Xml.Serialization.XmlIgnore]
#if !NETFRAMEWORK
            [System.Text.Json.Serialization.JsonIgnore]
#endif
            public string SysTable => Name;
        }

        /// <summary>
        /// Link of a child table to its parent table: the parent's place (from 1) and the columns that match.
        /// </summary>
        [Serializable]
        public class AliasRelation
        {
            public string ParentTableOrder { get; set; }

            public string ParentColumnName { get; set; }

            public string ChildColumnName { get; set; }
        }

        public List<Alias> Aliases { get; set; } = new List<Alias>();

        /// <summary>
        /// The tables in document order.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
#if !NETFRAMEWORK
        [System.Text.Json.Serialization.JsonIgnore]
#endif
        public List<Alias> Tables => Aliases.OrderBy(alias => alias.Order).ToList();

        /// <summary>
        /// The table at the place given as text ("1", "2", ...); null when there is none.
        /// </summary>
        public Alias GetAliasByOrder(string order)
        {
            return int.TryParse(order?.Trim(), out var value) ? Aliases.FirstOrDefault(alias => alias.Order == value) : null;
        }

        /// <summary>
        /// The table of the name, in any case; null when there is none.
        /// </summary>
        public Alias GetAliasByName(string name)
        {
            return Aliases.FirstOrDefault(alias => string.Equals(alias.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Names of the tables in document order.
        /// </summary>
        public string[] GetTableAliases()
        {
            return Aliases.OrderBy(alias => alias.Order).Select(alias => alias.Name).ToArray();
        }

        /// <summary>
        /// Key columns of the tables in document order.
        /// </summary>
        public string[] GetKeyFields()
        {
            return Aliases.OrderBy(alias => alias.Order).Select(alias => alias.KeyField).ToArray();
        }

        public string[] GetCloseCodes()
        {
            return Aliases.OrderBy(alias => alias.Order).Select(alias => alias.CloseCode).ToArray();
        }

        public string[] GetCloseCodesUnique()
        {
            return Aliases.OrderBy(alias => alias.Order).Select(alias => alias.CloseCodeUnique).ToArray();
        }
    }
}
