using System;
using System.Collections.Generic;
using Allabex.Core.MonoViews.Tasks;
using Allabex.Core.Tasks;
using Allabex.Core.Views;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    public class GridAndTreeCommandsTests
    {
        private class GridView : IGridForm, ITreeForm
        {
            public readonly List<string> Calls = new List<string>();

            public void CheckGrid(CheckingMode mode) { Calls.Add("check:" + mode); }
            public void ExpandAll() { Calls.Add("expand"); }
            public void CollapseAll() { Calls.Add("collapse"); }
        }

        // The grid and tree commands of 065 are found by scanning its assembly, as MonoApplication.InitModules
        // does, and run by their command codes (as the menu sends them) or their task names.
        [Fact]
        public void GridAndTreeCommandsRunOnTheView()
        {
            TaskProvider.RegisterTasks(typeof(GridTasks).Assembly);
            var view = new GridView();

            TaskProvider.Execute(Commands.GridSelectInverse, view);
            TaskProvider.Execute("Core.Grid.Check", view, "CheckFromStartTillCurrent");
            TaskProvider.Execute("Core.Tree.Expand", view);
            TaskProvider.Execute("Core.Tree.Collapse", view);

            Assert.Equal(new[] { "check:" + CheckingMode.Inverse, "check:" + CheckingMode.StartTillCurrent, "expand", "collapse" }, view.Calls);
        }

        // A macro's mode name that is no checking mode is refused; no view makes the command do nothing.
        [Fact]
        public void GridCheckRefusesAnUnknownModeAndIgnoresAMissingView()
        {
            TaskProvider.RegisterTasks(typeof(GridTasks).Assembly);

            Assert.Throws<ArgumentException>(() => TaskProvider.Execute("Core.Grid.Check", new GridView(), "Everything"));
            TaskProvider.Execute(Commands.GridSelectAll, new object[] { null });
        }
    }
}
