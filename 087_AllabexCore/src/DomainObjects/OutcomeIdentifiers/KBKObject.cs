using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// A budget classification code (KBK): the codes of its parts, one per classification column
    /// (department, section, target item, kind of expense, operation class).
    /// </summary>
    [Serializable]
    public class KBKObject
    {
        /// <summary>
        /// Shown names of the classification columns by column name. The names can be replaced by the
        /// ones set up for the database (the "SNAME" property of the objects in <see cref="KBK_SP"/>).
        /// </summary>
        public static readonly Dictionary<string, string> KBK_NAMES = new Dictionary<string, string>
        {
            { "kvsr", "КВСР" },
            { "kfsr", "КФСР" },
            { "kcsr", "КЦСР" },
            { "kvr", "КВР" },
            { "kosgu", "КОСГУ" }
        };

        /// <summary>
        /// Code of the dictionary object of each classification column.
        /// </summary>
        public static readonly Dictionary<string, string> KBK_SP = new Dictionary<string, string>
        {
            { "kvsr", "DICT_KVSR" },
            { "kfsr", "DICT_KFSR" },
            { "kcsr", "DICT_KCSR" },
            { "kvr", "DICT_KVR" },
            { "kosgu", "DICT_KOSGU" }
        };

        /// <summary>
        /// The classification columns with the type of their values (codes kept as text), in their order: the fields of a
        /// classification code as the client edits them.
        /// </summary>
        public static readonly string[][] KBK_FIELDS_WITH_TYPES = KBK_NAMES.Keys.Select(key => new[] { key, "string" }).ToArray();

        /// <summary>
        /// Code of each classification column; a column with no code is left out.
        /// </summary>
        public Dictionary<string, string> Codes { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The classification code of the row: the values of the classification columns it has. Empty
        /// values (null, DBNull, empty text) count as no code.
        /// </summary>
        public static KBKObject GetBkFromDataRow(DataRow row)
        {
            var result = new KBKObject();
            foreach (var key in KBK_NAMES.Keys.Where(key => row.Table.Columns.Contains(key)))
            {
                var value = row[key] == DBNull.Value ? null : Convert.ToString(row[key]);
                if (!string.IsNullOrEmpty(value))
                    result.Codes[key] = value;
            }
            return result;
        }

        /// <summary>
        /// The same codes in the same columns.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is KBKObject other && Codes.Count == other.Codes.Count
                   && Codes.All(pair => other.Codes.TryGetValue(pair.Key, out var value) && value == pair.Value);
        }

        public override int GetHashCode()
        {
            return Codes.OrderBy(pair => pair.Key).Aggregate(17, (hash, pair) => hash * 31 + pair.Key.GetHashCode() ^ pair.Value.GetHashCode());
        }
    }
}
