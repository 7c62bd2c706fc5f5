/*
 * Groups a flat list of data rows into a nested tree of grouping nodes, one tree level per entry
 * in the column list, for JSON output with Newtonsoft.Json. GetTree groups rows by the current
 * column and recurses on each group's rows with the next column. It gives each node the group's
 * row count and optional decimal totals.
 */
using Newtonsoft.Json;
using System.Data;

namespace Allabex.WebNext.Core;

/// <summary>
/// Группирует плоский список записей в дерево
/// </summary>
public static class GroupPlainTree
{
    /// <summary>
    /// Returns null once every column is used, so the deepest nodes get no children and stay
    /// non-expandable. Only a value equal to the previous row's value is skipped, so a value that
    /// reappears after a different one yields another node. Example: columns [region, city] and
    /// rows (A,x),(A,y),(B,x) give A (count 2, children x and y) and B (count 1, child x).
    /// </summary>
    public static List<FilterTreeNode>? GetTree(List<DataRow> dataRows, string[] columns, int columnIndex = 0, string[]? sumColumns = null)
    {
        if (columnIndex >= columns.Length)
            return null;

        var column = columns[columnIndex];
        List<FilterTreeNode> nodes = new List<FilterTreeNode>();
        string? text = null;
        foreach (var row in dataRows)
        {
            var value = row[column].ToString()!;
            if (object.Equals(value, text))
                continue;
            var node = new FilterTreeNode() { text = text = value, columnDataIndex = column };
            var childRows = dataRows.FindAll(x => x[column].ToString() == value);
            var children = GetTree(childRows, columns, columnIndex + 1, sumColumns);
            if (children != null)
            {
                node.children = children;
                node.expandable = true;
            }
            node.x_cnt = childRows.Count.ToString();
            if (sumColumns != null && childRows.Count > 0)
            {
                node.x_sums = new Dictionary<string, object?>();
                foreach (var sumColumn in sumColumns)
                {
                    // Cells that do not parse as decimal add zero to the total.
                    var total = childRows.Sum(x => decimal.TryParse(x[sumColumn].ToString(), out decimal val) ? val : decimal.Zero);
                    node.x_sums.Add(sumColumn, total);
                }
            }
            nodes.Add(node);
        }
        return nodes;
    }

    /// <summary>
    /// IsReference makes the serializer write $id/$ref markers for node instances.
    /// </summary>
    [JsonObject(IsReference = true)]
    public class FilterTreeNode
    {
        public string? columnDataIndex;
        public string? text;
        public string? iconCls;
        public bool expandable;
        public string? x_cnt;
        public Dictionary<string, object?>? x_sums;

        public List<FilterTreeNode>? children;
    }
}
