using System;
using Allabex.Core.DomainControllers.Macro;

namespace Allabex.Budget.DomainControllers.Tasks.Macros.MacrosWrapperClasses
{
    /// <summary>
    /// The grid status-bar macro that MacrosTasks.InitStatusBarGrid hands on to. No part shows its
    /// arguments or what it puts in the status bar, so it refuses to run.
    /// </summary>
    public static class InitStatusBarGrid
    {
        public static void Execute(MacroSequence macro)
        {
            throw new NotSupportedException("Макрос InitStatusBarGrid не задан: его аргументы и действие неизвестны");
        }
    }
}
