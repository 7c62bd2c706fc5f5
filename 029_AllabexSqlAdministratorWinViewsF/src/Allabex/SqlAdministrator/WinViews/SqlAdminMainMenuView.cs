/*
 * Adapts a main menu UI to the SQL administrator's menu view interface. Each operation targets the
 * menu item keyed "NODE" and passes it, with the UI's toolbars manager, to the shared toolbar
 * builder. The view given to the constructor is stored once and used by every later call.
 */
using System;
using Infragistics.Win;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Views;
using Allabex.Core.Views.UI;
using Allabex.Core.WinViews.UIBuilders;
using Allabex.SqlAdministrator.Views;
using Infragistics.Win.UltraWinToolbars;

namespace Allabex.SqlAdministrator.WinViews
{
    public class SqlAdminMainMenuView : ISqlAdminMainMenuView
    {
        private readonly IMainMenuViewUI m_view;

        public SqlAdminMainMenuView(IMainMenuViewUI view)
        {
            // Rejecting null here lets every menu method use m_view without its own check.
            if (view == null)
            {
                throw new ArgumentNullException("view", "Не инициализировано представление MainMenu");
            }
            m_view = view;
        }

        public void ReplaceNodeMenuItem(ILeaf item, FilterMenu<ILeaf> filter)
        {
            UltraToolbarsBuilder.ReplaceMenuItem(m_view.ToolbarsManager, "NODE", item, filter);
        }

        public void HideNodeMenuItem()
        {
            UltraToolbarsBuilder.SetItemVisibility(m_view.ToolbarsManager, "NODE", false);
        }

        public void ShowNodeMenuItem()
        {
            UltraToolbarsBuilder.SetItemVisibility(m_view.ToolbarsManager, "NODE", true);
        }
    }
}
