/*
 * Main menu view that fills the main form's toolbars manager with menus and a toolbar built from a
 * navigation tree. It turns tool clicks into ToolClick events that carry the clicked navigation
 * item. Draw needs OutcomeInfo to be set to a NavigationTreeOutcome first. The view also keeps a
 * list of MDI child forms ordered by most recent activation, updated from their activation and
 * close events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Tree;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.Events;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.Events.EventHandlers;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Configuration;

namespace Allabex.Core.MonoViews.UI
{
    public class MainMenuView : DisposableObject, IMainMenuView
    {
        /// <summary>
        /// Resolved through CommonUI on every access, so it is null whenever the main form is
        /// missing or is not a MainForm.
        /// </summary>
        static ToolbarsManager UtmMainMenu
        {
            get { return CommonUI.ToolbarsManager; }
        }

        #region IMainMenuView Members

        Dictionary<String, Object[]> m_checkedTools;

        ViewContext m_viewContext;

        bool m_isInitialized;

        IOutcomeInfo m_outcomeInfo;

        public ViewContext ViewContext
        {
            get { return m_viewContext; }
            set { m_viewContext = value; }
        }

        public bool IsInitialized
        {
            get { return m_isInitialized; }
            set { m_isInitialized = value; }
        }

        public event ViewEH CallHandler;
        

        public IOutcomeInfo OutcomeInfo
        {
            get { return m_outcomeInfo; }
            set { m_outcomeInfo = value; }
        }
       

        public object ToolbarsManager
        {
            // Always null; the manager this view actually works with is UtmMainMenu.
            get { return null; }
        }

        public event EventHandler<MainMenuEventArgs> ToolClick;

        public event EventHandler<OpenedViewEventArgs> Drawn;

        public event OnWindowActivated WindowActivated;

        #endregion

        /// <summary>
        /// Ordered most recently activated first. New and reactivated children are inserted at
        /// index 0, and closed ones are removed.
        /// </summary>
        readonly List<MonoForm> m_childWindowsList = new List<MonoForm>();

        public MainMenuView()
        {
        }

        #region Disposable Pattern

        // This finalizer will run only if the Dispose method
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~MainMenuView()
        {
            Dispose(false);
        }

        #endregion

        #region IView Members

        public void Configure()
        {
        }

        #region Дополнительный функционал

        public void Draw()
        {
            try
            {
                // Removing before adding keeps a single subscription when Draw is called more than
                // once.
                UtmMainMenu.ToolClick -= new ToolClickEventHandler(OnMainMenuToolClick);
                UtmMainMenu.ToolClick += new ToolClickEventHandler(OnMainMenuToolClick);
                // OutcomeInfo.Outcome must be a NavigationTreeOutcome; any other outcome type
                // makes this cast throw before anything is built.
                MonoToolbarsBuilder.BuildMenu(UtmMainMenu, ((NavigationTreeOutcome)OutcomeInfo.Outcome).Tree);
                MonoToolbarsBuilder.BuildToolbar(UtmMainMenu, ((NavigationTreeOutcome)OutcomeInfo.Outcome).Tree);
                // Runs after both builds, so it applies to the tools they created.
                ToolbarUtils.UseAccessMask(UtmMainMenu);
            }
            finally
            {
            }
            // Drawn is raised after the try block, carrying the same OutcomeInfo.
            FireDrawn(new OpenedViewEventArgs(OutcomeInfo, null));
        }

        protected virtual void FireCallHandler(ViewEventArgs2 e)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            ViewEH handler = CallHandler;
            if(handler != null) handler(this, e);
        }        

        #endregion

        public object GetMainForm()
        {
            return CommonUI.MainForm;
        }

        public void ChangeState(string code, bool state)
        {
        }

        public void OnClosing()
        {
            // Предешествует закрытию окна (UI.Close)
        }

        protected void FireDrawn(OpenedViewEventArgs e)
        {
            EventHandler<OpenedViewEventArgs> handler = Drawn;
            if(handler != null) handler(this, e);
        }

        #endregion

        public void BindMdiParent(object formObj)
        {
        }

        public void ActivateChild(int childNum)
        {
            // An index past the end, for example 3 with three listed children, returns without
            // raising WindowActivated.
            if(childNum >= m_childWindowsList.Count)
            {
                return;
            }

            if(WindowActivated != null)
            {
                // Listeners receive empty EventArgs; the child number is not passed on.
                WindowActivated(this, new EventArgs());
            }
        }

        void OnMdiChildActivate(object sender, EventArgs e)
        {
            MonoForm mdiParent = sender as MonoForm;
            if(mdiParent == null || mdiParent.ActiveMdiChild == null)
                return;

            // A child that is already tracked keeps its position here; reordering happens in
            // ActiveMdiChild_Activated.
            if(m_childWindowsList.IndexOf(mdiParent.ActiveMdiChild) >= 0)
            {
                // Изменилась ссылка на MDI-ребенка, которого мы уже добавили в коллекцию
                // Ничего не делаем!
            }
            else // Добавляем в коллекцию нового ребенка
            {
                mdiParent.ActiveMdiChild.Activated += ActiveMdiChild_Activated;
                mdiParent.ActiveMdiChild.Closed += ActiveMdiChild_Closed;
                m_childWindowsList.Insert(0, mdiParent.ActiveMdiChild);
            }
        }

        void ActiveMdiChild_Activated(object sender, EventArgs e)
        {
            MonoForm child = sender as MonoForm;
            if(child == null)
                return;
            // Removing and reinserting at 0 moves the child to the front: with [A, B, C],
            // activating C gives [C, A, B].
            m_childWindowsList.Remove(child);
            m_childWindowsList.Insert(0, child);
        }

        void ActiveMdiChild_Closed(object sender, EventArgs e)
        {
            MonoForm child = sender as MonoForm;
            if(child == null)
                return;
            // Both handlers are detached and the child is dropped from the list, so the closed
            // form is no longer tracked.
            child.Activated -= ActiveMdiChild_Activated;
            child.Closed -= ActiveMdiChild_Closed;
            m_childWindowsList.Remove(child);
        }

        void OnMainMenuToolClick(object sender, ToolClickEventArgs e)
        {
            // Label and text box tools never raise ToolClick.
            if(e.Tool == null || e.Tool is LabelTool || e.Tool is TextBoxTool) return;
            bool importDataAction = false;

            // The tool is looked up by key, and its Tag must hold a navigation tree node. Any
            // other Tag gives null, and then no event is raised.
            var node = UtmMainMenu.Tools[e.Tool.Key].Tag as Tree.INode<Allabex.Core.DomainObjects.Nodes.INavigationItem>;

            if(ToolClick != null && node != null)
            {
                // Listeners receive the node's navigation item; the remaining arguments are fixed
                // at null, 0 and false.
                ToolClick(this,
                    new MainMenuEventArgs(null, node.Data, 0, importDataAction));
            }
        }
    }
}
