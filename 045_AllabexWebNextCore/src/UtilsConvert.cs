/*
 * Turns a self-referencing DataTable into nested text for a client-side tree. Rows with a null
 * LINK_SELF are the roots, and the children of a row are the rows whose LINK_SELF equals its link
 * value, found by recursion one depth deeper each time. Each level also reports the summed cnt of
 * its own rows, and the parent uses that sum to decide whether to expand. DictionaryToObject
 * separately copies a dictionary into an ExpandoObject so its keys can be read as dynamic members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Text;

namespace Allabex.WebNext.Core
{
    public static class UtilsConvert
    {
        public static object DictionaryToObject(Dictionary<string, object> dict)
        {
            IDictionary<string, object> eo = (IDictionary<string, object>)new ExpandoObject();
            foreach (var kvp in dict)
            {
                eo.Add(kvp);
            }
            return eo;
        }

        public static string GetJsonTreeFromDataTable(DataTable dt, string expandNodeType, bool collapseCntZeroNode, string idPrefix)
        {
            DataRow[] dr = dt.Select("LINK_SELF is null");
            TreeNode tn = GetJsonTreeFromDataTableRows(dt, dr, dt.Columns, 0, expandNodeType, collapseCntZeroNode, idPrefix);
            return tn.Node;
        }

        public struct TreeNode
        {
            public string Node;
            /// <summary>
            /// Sum of the cnt column over the rows of this level only, not their descendants; rows
            /// with DBNull, or a table without cnt, add 0.
            /// </summary>
            public int Count;
        }

        public static TreeNode GetJsonTreeFromDataTableRows(DataTable dt, DataRow[] drs, DataColumnCollection dc, int depth, string expandNodeType, bool collapseCntZeroNode, string idPrefix)
        {
            var sb = new StringBuilder("[");
            var count = 0;
            foreach (DataRow dr1 in drs)
            {
                // The output is a JavaScript object literal with unquoted keys and single quotes,
                // not strict JSON; column values are escaped for use inside quoted strings.
                sb.Append($"{(sb.Length == 1 ? "" : ",")}{{");
                foreach (DataColumn dc1 in dc)
                {
                    // Every column except LINK and LINK_SELF becomes a quoted key with its escaped
                    // value written as a string, whatever the column's data type.
                    if (dc1.ColumnName != "LINK" && dc1.ColumnName != "LINK_SELF")
                        sb.Append($"\"{dc1.ColumnName}\":\"{EscapeJs(dr1[dc1.ColumnName])}\",");
                }
                var link = dr1["link"].ToString();
                sb.Append($"id: '{idPrefix}_node_{EscapeJs(link)}', cls: 'ks-tree-node tree-node{depth}'");
                // The cast unboxes, so cnt must hold Int32 values.
                count += dc.Contains("cnt") && dr1["cnt"] != DBNull.Value ? (int)dr1["cnt"] : 0;

                //ВЛОЖЕННЫЙ УРОВЕНЬ
                DataRow[] newDrs = dt.Select("LINK_SELF = '" + link + "'");
                if (newDrs.Length != 0)
                {
                    var childTree = GetJsonTreeFromDataTableRows(dt, newDrs, dc, depth + 1, expandNodeType, collapseCntZeroNode, idPrefix);
                    // Expanded only for root nodes when expandNodeType is first, or at every depth
                    // when it is all, and then only if the children's cnt sum is above 0 or
                    // collapseCntZeroNode is false; any other expandNodeType leaves every node
                    // collapsed.
                    var expanded = (((depth == 0 && string.Equals(expandNodeType, "first", StringComparison.InvariantCultureIgnoreCase))
                        || string.Equals(expandNodeType, "all", StringComparison.InvariantCultureIgnoreCase))
                        && (childTree.Count > 0 || collapseCntZeroNode == false)
                        ) ? "true" : "false";
                    sb.Append($",expanded: {expanded}, children: {childTree.Node}");
                }
                else
                {
                    sb.Append(",leaf: true");
                }
                sb.Append("}");
            }
            sb.Append("]");
            return new TreeNode() { Node = sb.ToString(), Count = count };
        }

        private static string EscapeJs(object value)
        {
            var s = value?.ToString() ?? "";
            var sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                if (c < 0x20 || c == '"' || c == '\'' || c == '\\' || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
