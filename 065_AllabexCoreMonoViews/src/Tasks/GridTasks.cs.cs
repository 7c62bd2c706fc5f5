/*
 * Grid check-mark tasks: each command-bound task passes the name of a CheckingMode value to
 * CheckGrid, which turns the string back into the enum and asks the view to apply it. Menu
 * commands and macros therefore share one entry point that takes the mode as text.
 */
using System.Security.AccessControl;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.Tasks;
using Allabex.Core.Views;

namespace Allabex.Core.MonoViews.Tasks
{
    public class GridTasks
    {
        [Task("Core.Grid.SelectAll", new[] { Commands.GridSelectAll })]
        [DumbMacro]
        public static void GridSelectAll(IGridForm view)
        {
            // ToString yields the enum member name, e.g. "CheckAll", which is the same textual
            // form CheckGrid receives when called from a macro.
            CheckGrid(view, CheckingMode.CheckAll.ToString());
        }

        [Task("Core.Grid.UnSelectAll", new[] { Commands.GridUnSelectAll })]
        [DumbMacro]
        public static void GridUnSelectAll(IGridForm view)
        {
            CheckGrid(view, CheckingMode.UnCheckAll.ToString());
        }

        [Task("Core.Grid.SelectInverse", new[] { Commands.GridSelectInverse })]
        [DumbMacro]
        public static void GridSelectInverse(IGridForm view)
        {
            CheckGrid(view, CheckingMode.CheckInverse.ToString());
        }

        [Task("Core.Grid.CheckFromStartTillCurrent", new[] {Commands.GridCheckFromStartTillCurrent})]
        [DumbMacro]
        public static void GridCheckFromStartTillCurrent(IGridForm view)
        {
            CheckGrid(view, CheckingMode.CheckFromStartTillCurrent.ToString());
 }

        [Task("Core.Grid.CheckFromCurrenttTillEnd", new[] {Commands.GridCheckFromCurrenttTillEnd})]
        [DumbMacro]
        public static void GridCheckFromCurrenttTillEnd(IGridForm view)
        {
            CheckGrid(view, CheckingMode.CheckFromCurrenttTillEnd.ToString());
        }

        [Task("Core.Grid.CheckBeetwenSelected", new[] {Commands.GridCheckBeetwenSelected})]
        [DumbMacro]
        public static void GridCheckBeetwenSelected(IGridForm view)
        {
            CheckGrid(view, CheckingMode.CheckBeetwenSelected.ToString());
        }

        /// <summary>
        /// Используется в макросах
        /// </summary>
        [Task("Core.Grid.Check")]
        [DumbMacro]
        public static void CheckGrid(IGridForm view, string mode)
        {
            // With a null view nothing happens, and the mode string is not converted either.
            if (view == null) return;

            // Parsing the mode is left to CheckingModesHelper, so what an unrecognised string
            // yields is decided there.
            view.CheckGrid(CheckingModesHelper.ConvertToCheckingMode(mode));
        }
    }
}
