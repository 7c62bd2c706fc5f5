/*
 * Static task handlers for exporting and importing an automaton, each bound to a Task name and
 * flagged with SupportOffline(false).
 */
using Allabex.Core.Tasks;
using Allabex.Meta.DomainControllers.Presenters;
using Allabex.Meta.Views.Objects;
using System.Collections.Generic;

namespace Allabex.Meta.MonoViews.Tasks
{
    /// <summary>
    /// Автоматы.
    /// </summary>
    public static class AutomatTasks
    {
        /// <summary>
        /// Экспорт автомата.
        /// </summary>
        /// <param name="presenter">Презентер автомата.</param>
        /// <param name="outcomeInfo">Данные автомата.</param>
        /// <param name="node">Узел навигатора.</param>
        /// <param name="nodes">Список выбранных узлов.</param>
        [Task("Budget.Automat.Export")]
        [SupportOffline(false, "Экспорт автомата")]
        public static void Export(AutomatPresenter presenter, AutomatInfo outcomeInfo, string node, List<string> nodes)
        {
            // Export stops when either the presenter or the automaton data is missing.
            if (presenter == null || outcomeInfo == null) return;

            // A null or empty node list falls back to the single current node.
            if (nodes == null) nodes = new List<string>();
            if (nodes.Count == 0) nodes.Add(node);

            // Stops when the presenter returns no print variables for the chosen nodes.
            var inList = presenter.GetPrintVars(outcomeInfo, nodes);
            if (inList == null || inList.Count == 0) return;

            // The info is cast to DocumentOutcomeInfo to read its object code, which is
            // lowercased; a leading "automat_" (8 characters) is then cut, e.g. "Automat_Sales"
            // becomes "sales".
            var objectCode = ((DocumentOutcomeInfo)outcomeInfo).ObjectCode.ToLower();
            if (objectCode.StartsWith("automat_")) objectCode = objectCode.Remove(0, 8);
        }

        /// <summary>
        /// Импорт автомата.
        /// </summary>
        /// <param name="presenter">Презентер автомата.</param>
        /// <param name="outcomeInfo">Данные автомата.</param>
        [Task("Budget.Automat.Import")]
        [SupportOffline(false, "Импорт автомата")]
        public static void Import(AutomatPresenter presenter, AutomatInfo outcomeInfo)
        {
            // Import returns when either argument is null.
            if (presenter == null || outcomeInfo == null) return;
        }
    }
}
