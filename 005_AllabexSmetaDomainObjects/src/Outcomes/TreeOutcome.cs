using Allabex.Core.DomainObjects;
using Allabex.Core.Tree;
using Allabex.Smeta.DomainObjects.Items;
using System;
using Allabex.Core.Data;

namespace Allabex.Smeta.DomainObjects.Outcomes
{
    /// <summary>
    /// Результат иерархии (общего/краткого вида) документа
    /// </summary>
    [Serializable]
    public class TreeOutcome : DocumentListOutcome
    {
        /// <summary>
        /// Дерево Отчетности
        /// </summary>
        public ITree<TreeItem> Tree { get; set; }
    }
}
