using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.Core.Plugins;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;

namespace Allabex.Core.DomainControllers.UI
{
    /// <summary>
    /// Controller of a context menu: builds the view from its <see cref="Model"/> and runs the
    /// plug-in of the item the user clicks, with the arguments the value getter gives.
    /// </summary>
    public class ContextMenuController<T> where T : class
    {
        private readonly IContextMenuView<T> m_view;
        private readonly ArgumentValueGetter m_argumentValueGetter;
        private ITreeStruct<T> m_model;

        public ContextMenuController(IContextMenuView<T> contextMenuViewUI, object contextMenuComponent, ArgumentValueGetter argumentValueGetter)
        {
            m_view = contextMenuViewUI;
            m_argumentValueGetter = argumentValueGetter;
            m_view.Configure(contextMenuComponent);
            m_view.CallItemClicked += OnItemClicked;
        }

        /// <summary>
        /// Offers an item in the menu; all items unless set.
        /// </summary>
        public FilterMenu<T> Filter { get; set; }

        /// <summary>
        /// The items of the menu; setting it builds the menu anew.
        /// </summary>
        public ITreeStruct<T> Model
        {
            get { return m_model; }
            set
            {
                m_model = value;
                if (m_model != null)
                    m_view.Build(m_model, Filter);
            }
        }

        /// <summary>
        /// Builds the menu for <paramref name="subjLeaf"/>; the base has no menu of its own.
        /// </summary>
        /// <summary>
        /// Shows the menu of the model, with the items that pass <paramref name="filter"/>, at the
        /// point (screen coordinates) when the view can pop up there.
        /// </summary>
        public void DrawMenu(int x, int y, FilterMenu<T> filter)
        {
            if (m_model == null)
                return;
            m_view.Build(m_model, filter);
            var popup = m_view as IContextMenuPopup;
            if (popup != null)
                popup.Show(x, y);
        }

        public virtual void GetMenu(T subjLeaf, CommandArguments arguments)
        {
        }

        private void OnItemClicked(object sender, ViewEventArgs<T> e)
        {
            CallMenuItem(e.Data);
        }

        /// <summary>
        /// Runs the plug-in of the item, if it has one.
        /// </summary>
        protected void CallMenuItem(T item)
        {
            var menuLeaf = item as MenuLeaf;
            if (menuLeaf == null || string.IsNullOrEmpty(menuLeaf.PluginName))
                return;
            PluginHandler.Execute(menuLeaf.PluginName, m_argumentValueGetter, null);
        }
    }
}
