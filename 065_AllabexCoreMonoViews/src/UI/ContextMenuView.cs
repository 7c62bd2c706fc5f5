/*
 * Builds a popup menu from the items of a tree structure. Each node becomes a menu item through
 * ContextMenuBuilder, and an item is disabled when a filter rejects its node. Separators that
 * would come first or directly after another separator are dropped. Every item gets ItemClick as
 * its click handler, and ItemClick raises CallItemClicked with the node kept in the item's Tag.
 * Configure, Build or the generic Draw create the strip if it is missing; Draw(int, int) needs an
 * earlier call to one of them.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.Nodes;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.Events;

namespace Allabex.Core.MonoViews.UI
{
    public class ContextMenuView<T> : IContextMenuView<T> where T : class,Allabex.Core.DomainObjects.Nodes.ILeafBase<T>
    {
        #region Gui object
        public MonoContextMenuStrip ContextMenuComponent { get; private set; }
        #endregion
        
        public event ContextMenuViewEventHandler_ItemClicked<T> CallItemClicked;

        public ContextMenuView()
        {
        }

        public ContextMenuView(MonoContextMenuStrip contextMenuComponent)
        {
            ContextMenuComponent = contextMenuComponent;
        }

        public static ContextMenuView<T> Create()
        {
            // Configure(null) gives the new instance a fresh, empty strip.
            var mockContextMenu = new ContextMenuView<T>();
            mockContextMenu.Configure(null);
            return mockContextMenu;
        }

        public void Configure(object contextMenuComponent)
        {
            // Any argument that is not a MonoContextMenuStrip, including null, is replaced by a
            // new empty strip.
            ContextMenuComponent = contextMenuComponent as MonoContextMenuStrip ?? new MonoContextMenuStrip();
        }

        public void Close()
        {
            // Close does nothing when no strip exists or the strip is already hidden.
            if (ContextMenuComponent != null)
                if (ContextMenuComponent.Visible)
                    ContextMenuComponent.Close();
        }

        public void Build(ITreeStruct<T> menuModel, Allabex.Core.Views.UI.FilterMenu<T> filterMenu)
        {
            ContextMenuComponent = ContextMenuComponent ?? new MonoContextMenuStrip();

            Debug.Assert(menuModel != null, "Неинициализирована структура меню для отображения");
            if (menuModel == null)
                throw new ArgumentNullException("menuModel", "Не инициализирована структура меню.");
            
            // Clearing first means a repeated Build replaces the menu instead of adding to it.
            ContextMenuComponent.Items.Clear();

            MonoToolStripItem lastItem = null;

            foreach (T node in menuModel.Items)
            {
                // A null filter enables every item. Otherwise the filter's answer for this node
                // sets whether the item is enabled.
                MonoToolStripItem item = CreateItem(node, ItemClick,filterMenu==null||filterMenu(node));

                // Example: the items [separator, A, separator, separator, B] become [A, separator,
                // B].
                if (item is MonoToolStripSeparator && (lastItem is MonoToolStripSeparator || lastItem == null))
                    continue; //skip item
                    
                ContextMenuComponent.Items.Add(item);
                lastItem = item;
            }
        }


        /// <summary>Создает пункт меню для переданного узла</summary>
        /// <param name="node">Узел меню.</param>
        /// <param name="handler">Обработчик нажатий на пункты меню.</param>
        /// <param name="isEnabled">Доступность пункта меню.</param>
        /// <returns></returns>
        public MonoToolStripItem CreateItem(T node, EventHandler handler, bool isEnabled)
        {
          // Postprocessing is passed to the builder as a hook. It is empty and virtual here, so a
          // subclass can override it to adjust items.
          return ContextMenuBuilder<T>.CreateItem(node, handler, isEnabled,Postprocessing);
        }

        public virtual void Postprocessing(MonoToolStripItem tool, T node)
        {
           
        }

        public void Draw(ITreeStruct<T> menuModel, int x, int y, Allabex.Core.Views.UI.FilterMenu<T> filterMenu)
        {
            Build(menuModel,filterMenu);
            ContextMenuComponent.Show(new Point(x, y));
        }

        /// <summary>
        /// This overload repeats Build's loop, but its filter gets both the menu node and the
        /// caller's node. It then shows the menu at once.
        /// </summary>
        public void Draw<TNode>(ITreeStruct<T> menuModel, int x, int y, TNode node, Func<T, TNode, bool> filter) where TNode : class
        {
            ContextMenuComponent = ContextMenuComponent ?? new MonoContextMenuStrip();
            if (menuModel == null)
                throw new ArgumentNullException("menuModel", "Не инициализирована структура меню.");

            ContextMenuComponent.Items.Clear();

            MonoToolStripItem lastItem = null;

            foreach (T nodeIn in menuModel.Items)
            {
                MonoToolStripItem item = CreateItem(nodeIn, ItemClick, filter==null||filter(nodeIn, node));

                if (item is MonoToolStripSeparator && (lastItem is MonoToolStripSeparator || lastItem == null))
                    continue; //skip item

                ContextMenuComponent.Items.Add(item);
                lastItem = item;
            }

            ContextMenuComponent.Show(new Point(x, y));
        }

        public void Build(ITreeStruct<T> menuModel)
        {
            Build(menuModel, null);
        }

        public void Draw(int x, int y)
        {
            // Shows whatever the strip holds from the last build, without rebuilding it.
            ContextMenuComponent.Show(new Point(x, y));
        }

        private void ItemClick(object sender, EventArgs e)
        {
            // Senders that are not menu items, or that have a null Tag, are ignored. Tag is cast
            // to T, so it must hold the node.
            var source = sender as MonoToolStripItem;
            if (source == null) return;
            if (source.Tag == null) return;
            if (CallItemClicked != null)
                CallItemClicked(this, new ViewEventArgs<T>((T)source.Tag));
        }

        public void Dispose()
        {
            // Only an existing strip that is not yet disposed gets disposed, so a second call does
            // nothing.
            if (ContextMenuComponent != null && !ContextMenuComponent.IsDisposed)
                ContextMenuComponent.Dispose();
        }
    }
}
