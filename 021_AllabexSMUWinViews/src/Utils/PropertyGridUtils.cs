/*
 * Adjusts WinForms PropertyGrid controls. Selecting and scrolling reach the grid's internal
 * PropertyGridView through reflection: the private gridView field, its parameterless
 * GetAllGridEntries method and its SetScrollOffset method are looked up once into static fields
 * and reused by the private helpers. Configure applies categorized sorting, the configured font
 * and, for the Office 2021 stylings, matching colors.
 */
using Allabex.Core.Configuration;
using Allabex.Core.WinViews.Utils;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Allabex.SMU.WinViews.Utils
{
    public static class PropertyGridUtils
    {
        private static readonly FieldInfo GridViewField = typeof(PropertyGrid).GetField("gridView", BindingFlags.NonPublic | BindingFlags.Instance);

        private static readonly Type PropertyGridViewType = typeof(PropertyGrid).Assembly.GetType("System.Windows.Forms.PropertyGridInternal.PropertyGridView");

        /// <summary>
        /// The empty type array picks the overload of GetAllGridEntries that takes no parameters.
        /// </summary>
        private static readonly MethodInfo GetAllGridEntriesMethod = PropertyGridViewType.GetMethod("GetAllGridEntries", BindingFlags.NonPublic | BindingFlags.Instance, null, new System.Type[] { }, null);

        private static readonly MethodInfo SetScrollOffsetMethod = PropertyGridViewType.GetMethod("SetScrollOffset", BindingFlags.Public | BindingFlags.Instance);

        private static object GetPropertyGridView(PropertyGrid propertyGrid)
        {
            return GridViewField.GetValue(propertyGrid);
        }

        private static GridItemCollection GetAllGridEntries(object gridView)
        {
            return (GridItemCollection)GetAllGridEntriesMethod.Invoke(gridView, null);
        }

        private static void SelectFirstGridItem(object gridView)
        {
            // The null-conditional calls leave the grid unchanged when there are no entries.
            GetAllGridEntries(gridView)?.Cast<GridItem>().FirstOrDefault()?.Select();
        }

        private static void SetScrollOffset(object gridView, int scrollOffset)
        {
             SetScrollOffsetMethod.Invoke(gridView, new object[] { scrollOffset });
        }

        public static void SelectFirstItemAndScrollTop(this PropertyGrid propertyGrid)
        {
            var gridView = GetPropertyGridView(propertyGrid);
            SelectFirstGridItem(gridView);
            // The offset is reset after selecting, so the view ends at the top row whatever
            // scrolling the selection caused.
            SetScrollOffset(gridView, 0);
        }

        public static void Configure(this PropertyGrid grid)
        {
            grid.PropertySort = PropertySort.Categorized;
            grid.Font = SystemSettings.Config.Font;
            // Only the two Office 2021 stylings recolor the back, help and line areas. Other
            // stylings keep the grid's own colors.
            switch (SystemSettings.Config.AppStyling)
            {
                case StylingFormat.Office2021Colorful:
                case StylingFormat.Office2021:
                    grid.BackColor = StyleManager.BackColor;
                    grid.HelpBackColor = StyleManager.BackColor;
                    grid.LineColor = StyleManager.BackColor;
                    break;
            }
            grid.Refresh();
        }
    }
}
