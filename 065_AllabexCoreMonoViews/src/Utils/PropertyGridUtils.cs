/*
 * Sets up a property grid with categorized sorting and the configured font. The back color comes
 * from the style manager only for Mono and Gtk styling, and Refresh then redraws the grid with
 * these settings.
 */
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.PropertyGrid;
using Allabex.Core.Configuration;

namespace Allabex.Core.MonoViews.Utils
{
    public static class PropertyGridUtils
    {
        /// <summary>
        /// Выполняет первоначальную настройку контрола 
        /// </summary>
        /// <param name="grid">контрол</param>
        public static void Configure(this MonoPropertyGrid grid)
        {
            grid.PropertySort = PropertySort.Categorized;
            grid.Font = SystemSettings.Config.Font;
            // Other styling values leave the grid's back color unchanged.
            switch (SystemSettings.Config.AppStyling)
            {
                case StylingFormat.Mono:
                case StylingFormat.Gtk:
					grid.BackColor = StyleManager.BackColor;
                    break;
            }
            grid.Refresh();
        }
    }
}
