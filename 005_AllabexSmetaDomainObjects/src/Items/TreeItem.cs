using Allabex.Core.Utils;
using Allabex.Utilities;
using Allabex.Utilities.Serialization;
using System;
using System.Data;

namespace Allabex.Smeta.DomainObjects.Items
{
    /// <summary>
    /// Элемент дерева
    /// </summary>
    [Serializable]
    public class TreeItem
    {
        /// <summary>
        /// Ссылка
        /// </summary>
        public int Link { get; private set; }
        /// <summary>
        /// Ссылка на узел
        /// </summary>
        public int NodeLink { get; private set; }
        /// <summary>
        /// Ссылка на себя
        /// </summary>
        public int SelfLink { get; set; }
        /// <summary>
        /// Иконка узла
        /// </summary>
        public string Icon { get; set; }
        /// <summary>
        /// Иконка узла, отображается на раскрытом состоянии
        /// </summary>
        public string IconExpanded { get; set; }
        /// <summary>
        /// Заголовок
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Отображается CheckBox
        /// </summary>
        public bool IsCheckBox { get; set; }
        /// <summary>
        /// Возможно редактирование
        /// </summary>
        public bool IsEdit { get; set; }
        /// <summary>
        /// Стиль жирный
        /// </summary>
        public bool IsBold { get; set; }
        /// <summary>
        /// Стиль наклонный
        /// </summary>
        public bool IsItalic { get; set; }
        /// <summary>
        /// Есть потомки
        /// </summary>
        public bool HasChild { get; set; }
        /// <summary>
        /// Размер шрифта по умолчанию
        /// </summary>
        public int SizeDef { get; set; }
        /// <summary>
        /// Отрисовывать как полное дерево или как срез
        /// </summary>
        public bool FullTree { get; private set; }
        /// <summary>
        /// Отображать кнопку [Все]
        /// </summary>
        public bool ShowAllButton { get; private set; }
        /// <summary>
        /// Показывать элемент в дереве
        /// </summary>
        public bool Hidden { get; private set; }
        /// <summary>
        /// Главный узел
        /// </summary>
        public bool MainNode { get; private set; }
        /// <summary>
        /// Тип узла
        /// </summary>
        public int NodeType { get; private set; }
        /// <summary>
        /// Доступность выбора папки
        /// </summary>
        public bool CanSelectFolders { get; private set; }
        /// <summary>
        /// Данные строки
        /// </summary>
        public SerializableDictionary<string, object> DataRow { get; private set; }

        public TreeItem(DataRow row)
        {
            // LINK, LINK_SELF, NODE_TITLE, NODE_ICON, NODE_ICONEXP and NODE_CHILDRENS are
            // required; the string casts throw on DBNull.
            Link = row.FieldInt("LINK");
            // Without a usable NODE_LINK the node link falls back to Link.
            NodeLink = (row.Table.Columns.Contains("NODE_LINK") && !(row["NODE_LINK"] is DBNull)) ? row.FieldInt("NODE_LINK") : Link;
            SelfLink = (row["LINK_SELF"] is DBNull) ? 0 : row.FieldInt("LINK_SELF");
            Title = (string)row["NODE_TITLE"];
            Icon = (string)row["NODE_ICON"];
            IconExpanded = (string)row["NODE_ICONEXP"];
            HasChild = BoolConvertUtils.ConvertToBool(row["NODE_CHILDRENS"]);
            // Keys are upper-cased and the lookup is case-insensitive, so any casing of a column
            // name finds its value.
            DataRow = new SerializableDictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (DataColumn col in row.Table.Columns)
                DataRow.Add(col.ColumnName.ToUpper(), row[col.ColumnName]);

            NodeType = (row.Table.Columns.Contains("NODE_TYPE")) ? Convert.ToInt32(row["NODE_TYPE"]) : 0;
            IsCheckBox = row.Table.Columns.Contains("NODE_CHECK") ? Convert.ToBoolean(row["NODE_CHECK"]) : false;
            IsEdit = row.Table.Columns.Contains("NODE_EDITABLE") ? Convert.ToBoolean(row["NODE_EDITABLE"]) : false;
            IsBold = row.Table.Columns.Contains("NODE_FONTBOLD") ? Convert.ToBoolean(row["NODE_FONTBOLD"]) : false;
            IsItalic = row.Table.Columns.Contains("NODE_FONTITALIC") ? Convert.ToBoolean(row["NODE_FONTITALIC"]) : false;
            SizeDef = row.Table.Columns.Contains("NODE_FONTSIZEDEF") ? row.FieldInt("NODE_FONTSIZEDEF") : 0;
            // TREE_MASK_OPT bits: 1 full tree, 2 show [All] button, 4 main node, 8 folders
            // selectable. Example: 5 gives full tree and main node. Without the column the tree is
            // full and the rest are off.
            FullTree = !row.Table.Columns.Contains("TREE_MASK_OPT") || ((row.FieldInt("TREE_MASK_OPT") & 1) != 0);
            ShowAllButton = row.Table.Columns.Contains("TREE_MASK_OPT") && ((row.FieldInt("TREE_MASK_OPT") & 2) != 0);
            MainNode = row.Table.Columns.Contains("TREE_MASK_OPT") && ((row.FieldInt("TREE_MASK_OPT") & 4) != 0);
            CanSelectFolders = row.Table.Columns.Contains("TREE_MASK_OPT") && ((row.FieldInt("TREE_MASK_OPT") & 8) != 0);
            // Convert.ToBoolean throws on DBNull for the optional NODE_* flag columns.
            Hidden = row.Table.Columns.Contains("NODE_HIDDEN") && Convert.ToBoolean(row["NODE_HIDDEN"]);
        }
    }
}
