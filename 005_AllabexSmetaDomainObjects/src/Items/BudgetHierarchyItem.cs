using System;
using System.Data;

namespace Allabex.Smeta.DomainObjects.Items
{
    /// <summary>
    /// Элемент дерева бюджета
    /// </summary>
    [Serializable]
    public class BudgetHierarchyItem
    {
        /// <summary>
        /// Ссылка 
        /// </summary>
        public int HistoryLink { get; set; }
        /// <summary>
        /// Ссылка 
        /// </summary>
        public int Link { get; set; }
        /// <summary>
        /// Ссылка на себя
        /// </summary>
        public int? SelfLink { get; set; }
        /// <summary>
        /// Родитель
        /// </summary>
        public int LinkDep { get; set; }
        /// <summary>
        /// Порядок
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// Тип из SYS_GROUP
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// Это организация
        /// </summary>
        public bool IsOrganization
        {
            // Type 3 marks an organization row.
            get { return (this.Type == 3); }
        }
        /// <summary>
        /// 1-Выбранное значение
        /// </summary>
        public int Value { get; set; }
        /// <summary>
        /// 1 - начальное выбранное в хайрархии значение; Value-может изменяться в ходе дальнейшего опроса потомков
        /// </summary>
        public int ValueBase { get; set; }
        /// <summary>
        /// Наименование
        /// </summary>
        public string Name { get; set; }

        public BudgetHierarchyItem()
        {

        }

        /// <summary>
        /// Инициализация элемента на базе загружаемых раньше данных иерархии бюджета
        /// </summary>
        /// <param name="row">Строка данных</param>
        public BudgetHierarchyItem(DataRow row)
        {
            // LINK, LINK_DEP, ORDERS and SYS must be present and non-null; a DBNull there makes
            // the cast throw.
            Link = (int)row["LINK"];
            // LINK_SELF may be null, kept as null rather than 0.
            SelfLink = row["LINK_SELF"] is DBNull ? (int?)null : (int)row["LINK_SELF"];
            // LINK_HISTORY and VALUE are optional columns; when absent they default to 0.
            HistoryLink = (row.Table.Columns.Contains("LINK_HISTORY")) ? (int)row["LINK_HISTORY"] : 0;
            LinkDep = (int)row["LINK_DEP"]; //Родитель
            Order = (int)row["ORDERS"];
            Name = row["NAME"] is DBNull ? null : (string)row["NAME"];
            Type = (int)row["SYS"];
            // Value and ValueBase start equal; later only Value is meant to change, so ValueBase
            // keeps the initial selection.
            Value = ValueBase = (row.Table.Columns.Contains("VALUE")) ? (int)row["VALUE"] : 0;
        }
    }
}
