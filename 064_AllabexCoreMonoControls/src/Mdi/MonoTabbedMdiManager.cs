using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Mdi
{
    /// <summary>
    /// Enables Multiple-Document Interface (MDI) tabbed child forms.
    /// </summary>
    /// <remarks>
    /// <p class="body">When an instance of this object is associated with an MDI child form, like <see cref="MonoMdiTab.Form"/>, the 
    /// form will be displayed within a tab instead of the default MDI child window behavior. The process of associating the form and
    /// this instance is automatically done at run-time when the form is added to an MDI parent.</p>
    /// </remarks>
    public class MonoTabbedMdiManager
        : MonoComponentControlManagerBase, IImageListProvider, ISupportInitialize, IMonoTabbedMdiManager
    {
        #region Private/internal members

        // Used to make 16x16 the default
        internal static readonly Size ImageSizeDefault = new Size(16, 16);

        private SubObjectPropChangeEventHandler m_subObjectPropChangeHandler = null;
        private MonoTabbedMdiEventManager m_eventManager = null;
        private MonoAppearancesCollection m_appearances = null;
        private readonly IContainer m_container = null;
        private MonoImageList m_imageList = null;
        private MonoMdiClient m_mdiClient = null;
        private MonoForm m_mdiParent = null;
        private bool m_hookedMdiParent = false;
        private bool m_isRestoringTabs = false;
        private bool m_isInitializing = false;
        private bool m_isDisposing = false;
        private MonoMdiTabControl m_mdiTabControl = null;

        #endregion //Private/internal members

        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="MonoTabbedMdiManager"/>.
        /// </summary>
        public MonoTabbedMdiManager()
        {
        }

        /// <summary>
        /// Initializes a new <see cref="MonoTabbedMdiManager"/> and adds it to the specified container.
        /// </summary>
        /// <param name="container">The container that holds the component.</param>
        public MonoTabbedMdiManager(IContainer container)
            : this()
        {
            // The container is kept, and the manager adds itself to it so the container's disposal
            // includes it.
            this.m_container = container;

            if (this.m_container != null)
                this.m_container.Add(this);
        }

        #endregion //Constructors

        // Events
        #region Events

        private static readonly object EventInitializeTab = new object();
        private static readonly object EventRestoreTab = new object();
        private static readonly object EventTabClosing = new object();
        private static readonly object EventTabClosed = new object();
        private static readonly object EventTabDragging = new object();
        private static readonly object EventTabDropped = new object();
        private static readonly object EventTabSelecting = new object();
        private static readonly object EventTabSelected = new object();
        private static readonly object EventTabDisplaying = new object();
        private static readonly object EventTabDisplayed = new object();
        private static readonly object EventTabMoved = new object();
        private static readonly object EventStoreTab = new object();
        private static readonly object EventTabActivated = new object();

        /// <summary>
        /// Occurs after the form (See <see cref="MonoMdiTab.Form"/>) is associated with this manager but before it is initially displayed in the tab group.
        /// </summary>
        /// <seealso cref="MonoMdiTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        public event MdiTabEventHandler InitializeTab
        {
            add
            {
                this.Events.AddHandler(MonoTabbedMdiManager.EventInitializeTab, value);
            }
            remove
            {
                this.Events.RemoveHandler(MonoTabbedMdiManager.EventInitializeTab, value);
            }
        }

        /// <summary>
        /// Occurs when an mdi child form is being (re)initialized from its serialized state.
        /// </summary>
        /// <seealso cref="MonoMdiTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        public event RestoreTabEventHandler RestoreTab
        {
            add
            {
                this.Events.AddHandler(MonoTabbedMdiManager.EventRestoreTab, value);
            }
            remove
            {
                this.Events.RemoveHandler(MonoTabbedMdiManager.EventRestoreTab, value);
            }
        }

        /// <summary>
        /// Occurs when a tab is about to close.
        /// </summary>
        /// <seealso cref="MonoMdiTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        public event CancelableMdiTabEventHandler TabClosing
        {
            add
            {
                this.Events.AddHandler(MonoTabbedMdiManager.EventTabClosing, value);
            }
            remove
            {
                this.Events.RemoveHandler(MonoTabbedMdiManager.EventTabClosing, value);
            }
        }

        /// <summary>
        /// Occurs after a tab has closed.
        /// </summary>
        /// <seealso cref="MonoMdiTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        public event MdiTabEventHandler TabClosed
        {
            add
            {
                this.Events.AddHandler(MonoTabbedMdiManager.EventTabClosed, value);
            }
            remove
            {
                this.Events.RemoveHandler(MonoTabbedMdiManager.EventTabClosed, value);
            }
        }

        /// <summary>
        /// Occurs when a tab is being dragged.
        /// </summary>
        /// <seealso cref="MonoMdiTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        public event CancelableMdiTabEventHandler TabDragging
        {
            add
            {
                this.Events.AddHandler(MonoTabbedMdiManager.EventTabDragging, value);
            }
            remove
            {
                this.Events.RemoveHandler(MonoTabbedMdiManager.EventTabDragging, value);
            }
        }

        /// <summary>
        /// Occurs when a tab is dropped.
        /// </summary>
        /// <seealso cref="MonoMdiTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        public event MdiTabDroppedEventHandler TabDropped
        {
            add
            {
                this.Events.AddHandler(EventTabDropped, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventTabDropped, value);
            }
        }

        /// <summary>
        /// Occurs when a tab is about to be selected by the user.
        /// </summary>
        /// <seealso cref="MonoMdiTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        public event CancelableMdiTabEventHandler TabSelecting
        {
            add
            {
                this.Events.AddHandler(MonoTabbedMdiManager.EventTabSelecting, value);
            }
            remove
            {
                this.Events.RemoveHandler(MonoTabbedMdiManager.EventTabSelecting, value);
            }
        }

        /// <summary>
        /// Occurs after a tab has been selected by the user.
        /// </summary>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoMdiTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        public event MdiTabEventHandler TabSelected
        {
            add
            {
                this.Events.AddHandler(EventTabSelected, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventTabSelected, value);
            }
        }

        /// <summary>
        /// Occurs before a tab is displayed.
        /// </summary>
        /// <seealso cref="MonoMdiTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        public event MdiTabEventHandler TabDisplaying
        {
            add
            {
                this.Events.AddHandler(EventTabDisplaying, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventTabDisplaying, value);
            }
        }

        /// <summary>
        /// Occurs after a tab has been displayed.
        /// </summary>
        /// <seealso cref="MonoMdiTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        public event MdiTabEventHandler TabDisplayed
        {
            add
            {
                this.Events.AddHandler(EventTabDisplayed, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventTabDisplayed, value);
            }
        }


        /// <summary>
        /// Occurs after a tab has been moved to another position in the tab group.
        /// </summary>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        public event MdiTabEventHandler TabMoved
        {
            add
            {
                this.Events.AddHandler(MonoTabbedMdiManager.EventTabMoved, value);
            }
            remove
            {
                this.Events.RemoveHandler(MonoTabbedMdiManager.EventTabMoved, value);
            }
        }

        /// <summary>
        /// Occurs when the state of a tab is about to be stored.
        /// </summary>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        public event StoreTabEventHandler StoreTab
        {
            add
            {
                this.Events.AddHandler(MonoTabbedMdiManager.EventStoreTab, value);
            }
            remove
            {
                this.Events.RemoveHandler(MonoTabbedMdiManager.EventStoreTab, value);
            }
        }

        /// <summary>
        /// Occurs prior to synchronizing the MDI child forms state when activation changes.
        /// </summary>
        /// <seealso cref="MonoMdiTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        public event MdiTabEventHandler TabActivated
        {
            add
            {
                this.Events.AddHandler(MonoTabbedMdiManager.EventTabActivated, value);
            }
            remove
            {
                this.Events.RemoveHandler(MonoTabbedMdiManager.EventTabActivated, value);
            }
        }

        #endregion Events

        #region IMonoTabbedMdiManager Members

        /// <summary>
        /// Returns null when the form has no tab.
        /// </summary>
        Image IMonoTabbedMdiManager.GetFormImage(MonoForm mdiChildForm)
        {
            MonoMdiTab tab = this.GetTabFromForm(mdiChildForm);

            System.Diagnostics.Debug.Assert(tab != null, "Tab could not be found");

            return (tab != null) ? tab.GetResolvedImage() : null;
        }

        /// <summary>
        /// The debug assert flags a form that has no tab.
        /// </summary>
        string IMonoTabbedMdiManager.GetFormText(MonoForm mdiChildForm)
        {
            MonoMdiTab tab = this.GetTabFromForm(mdiChildForm);

            System.Diagnostics.Debug.Assert(tab != null, "Tab could not be found");

            return (tab != null) ? tab.TextResolved : null;
        }

        string IMonoTabbedMdiManager.GetFormToolTipText(MonoForm mdiChildForm)
        {
            MonoMdiTab tab = this.GetTabFromForm(mdiChildForm);

            System.Diagnostics.Debug.Assert(tab != null, "Tab could not be found");

            return (tab != null) ? tab.ToolTipResolved : null;
        }

        #endregion //IMonoTabbedMdiManager Members

        // Methods
        #region Methods


        #region ActivateMdiChild

        internal void ActivateMdiChild(MonoMdiTab tab, bool invokeTabSelecting, bool invokeTabSelected, bool allowCancel, bool activate)
        {
        }

        #endregion //ActivateMdiChild

        #region RestoreTabs

        /// <summary>
        /// Raises RestoreTab for each tab in collection order, then applies that tab's form
        /// settings. The restoring flag stays set for the whole loop. While it is set,
        /// OnMdiClientControlAdded and GetTabFromForm with createIfNull create no tabs for forms
        /// that restore handlers add. The finally block clears the flag even when a handler throws.
        /// </summary>
        private void RestoreTabs(MonoMdiTabsBaseCollection tabs)
        {
            this.m_isRestoringTabs = true;

            try
            {
                // True when the collection is a MonoMdiTabsCollection or a subclass of it. Each
                // event args instance carries this value so handlers can tell the kinds of
                // collection apart.
                bool isCustom = tabs is MonoMdiTabsCollection;

                foreach (MonoMdiTab tab in tabs)
                {
                    MonoRestoreTabEventArgs e = new MonoRestoreTabEventArgs(tab, isCustom);
                    InvokeEvent(MonoTabbedMdiEventIds.RestoreTab, e);

                    // Settings are applied only after the RestoreTab handlers have run, so any
                    // changes those handlers make to the tab are already in place.
                    this.InitializeTabFormSettings(tab);
                }
            }
            finally
            {
                this.m_isRestoringTabs = false;
            }
        }

        #endregion //RestoreTabs	

        #region OnSubObjectPropChanged

        protected virtual void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
        {
        }

        #endregion // OnSubObjectPropChanged

        #region GetTabFromForm

        private MonoMdiTab GetTabFromForm(MonoForm form)
        {
            // Find the tab for the form
            return Tabs.Cast<MonoMdiTab>().FirstOrDefault(tab => tab.Form == form);
        }

        /// <summary>
        /// Looks up the tab for a form, with optional follow-up work. verifyFormIsInitialized
        /// initialises the form settings if that has not happened yet. verifyTabGroup adds or
        /// removes the tab to match the form's visibility. createIfNull creates tabs for a form
        /// that has none. The return value always comes from the first lookup, so a tab created
        /// here is not returned by this call.
        /// </summary>
        private MonoMdiTab GetTabFromForm(MonoForm form, bool verifyFormIsInitialized, bool verifyTabGroup, bool createIfNull)
        {
            // Find the tab for the form
            MonoMdiTab tab = this.GetTabFromForm(form);

            // Do we have a valid match?
            if (tab != null)
            {
                if (verifyFormIsInitialized && tab.IsFormInitialized == false)
                    this.InitializeTabFormSettings(tab);

                // The group sync is skipped whenever an InitializeTab event is being raised, so
                // handlers of that event do not trigger changes to the Tabs collection.
                bool isTabClosingEventInProgress = this.EventManager.InProgress(MonoTabbedMdiEventIds.InitializeTab);

                if (verifyTabGroup && isTabClosingEventInProgress == false)
                {
                    // A visible form keeps its tab in the Tabs collection and a hidden form's tab
                    // is taken out of it.
                    if (tab.IsFormVisible)
                        Tabs.Add(tab);
                    else if (tab.IsFormVisible == false)
                        Tabs.Remove(tab);
                }
            }
            else if (createIfNull && this.MdiParent != null)
            {
                // Are we in the middle of restoring tabs?
                if (this.IsRestoringTabs == false)
                {
                    // Only create the tab if the form is a valid candidate
                    if (form != null && form.IsMdiChild && form.MdiParent == this.MdiParent && form.IsDisposed == false && form.Disposing == false && this.IsDisposing == false)
                    {
                        // Creation goes through the same path as newly added children, so the
                        // InitializeTab event and the visibility rule both apply here as well.
                        this.CreateTabsForForms(new MonoForm[] { form });
                    }
                }
            }

            return tab;
        }
        #endregion // GetTabFromForm

        #region InitializeTabFormSettings

        internal void InitializeTabFormSettings(MonoMdiTab tab)
        {
        }

        #endregion //InitializeTabFormSettings

        #region UnhookMdiParent, HookMdiParent, OnMdiParentFormControlAdded/Removed, Hook/UnhookMdiClient, OnMdiClientControlAdded, OnMdiClientControlRemoved

        /// <summary>
        /// Undoes HookMdiParent, and does nothing unless a parent is set and currently hooked.
        /// Removing the HandleCreated handler is harmless when it was never attached, because
        /// removing an unattached delegate has no effect.
        /// </summary>
        private void UnhookMdiParent()
        {
            if (this.m_mdiParent == null)
                return;

            if (this.m_hookedMdiParent == false)
                return;

            // Unregister the mdi parent
            MonoMdiParentManager.UnregisterTabbedMdiManager(this, m_mdiParent);

            this.m_mdiParent.ControlAdded -= new ControlEventHandler(this.OnMdiParentFormControlAdded);
            this.m_mdiParent.ControlRemoved -= new ControlEventHandler(this.OnMdiParentFormControlRemoved);
            this.m_mdiParent.HandleCreated -= new EventHandler(this.OnMdiParentHandleCreated);

            this.m_hookedMdiParent = false;
        }

        /// <summary>
        /// Attaches to the current parent form. It is skipped while ISupportInitialize is in
        /// progress, and EndInit calls it again once that ends.
        /// </summary>
        private void HookMdiParent()
        {
            if (this.m_mdiParent == null)
                return;

            if (this.IsInitializing == true)
                return;

            // The check runs before the already-hooked test, so a parent that is claimed by
            // another manager throws even when this manager has already hooked it.
            this.EnsureOnlyOneTabbedMdiManager(this.m_mdiParent);
            
            // This guard keeps repeated calls from registering twice and from subscribing the
            // handlers twice.
            if (this.m_hookedMdiParent == true)
                return;

            // Register the mdi parent
            MonoMdiParentManager.RegisterTabbedMdiManager(this, this.m_mdiParent);

            this.m_mdiParent.ControlAdded += new ControlEventHandler(this.OnMdiParentFormControlAdded);
            this.m_mdiParent.ControlRemoved += new ControlEventHandler(this.OnMdiParentFormControlRemoved);

            this.m_hookedMdiParent = true;

            // Until the parent's handle exists, finding the MDI client is deferred. Once the
            // handle exists, the client is searched for right away.
            if (this.m_mdiParent.IsHandleCreated == false)
                this.m_mdiParent.HandleCreated += new EventHandler(this.OnMdiParentHandleCreated);
            else
                this.HookMdiClient(null);

            // Tabs for existing children are created only after a client has been found. When the
            // handle is deferred, no tabs are created here.
            if (this.m_mdiClient != null)
                this.CreateTabsForForms(this.MdiParent.MdiChildren);
        }


        /// <summary>
        /// Only an MdiClient being added to the parent matters here. That client is hooked
        /// directly, with no search.
        /// </summary>
        private void OnMdiParentFormControlAdded(object sender, MonoControlEventArgs e)
        {
            if (!(e.Control is MonoMdiClient))
                return;

            this.HookMdiClient(e.Control as MonoMdiClient);
        }

        private void OnMdiParentFormControlRemoved(object sender, MonoControlEventArgs e)
        {
            if (!(e.Control is MonoMdiClient))
                return;

            this.UnhookMdiClient(e.Control as MonoMdiClient);
        }

        /// <summary>
        /// A null argument means the parent's Controls are searched and the first MonoMdiClient
        /// found is used. Nothing happens in design mode, while initializing, or when no client is
        /// found.
        /// </summary>
        private void HookMdiClient(MonoMdiClient mdiClient)
        {
            if (this.DesignMode || this.IsInitializing)
                return;

            System.Diagnostics.Debug.Assert(m_mdiParent != null, "There is no 'MdiParent' to locate an 'MdiClient'");
            if (m_mdiParent == null)
                return;

            // Look for the control
            if (mdiClient == null)
            {
                foreach (MonoControl control in this.m_mdiParent.Controls)
                {
                    if (control is MonoMdiClient)
                    {
                        mdiClient = control as MonoMdiClient;
                        break;
                    }
                }
            }

            if (mdiClient == null)
                return;

            // The stored client is replaced and the old one is not unhooked here. Callers reach
            // this method through the parent's ControlAdded event or through HookMdiParent.
            this.m_mdiClient = mdiClient;

            mdiClient.ControlAdded += new ControlEventHandler(this.OnMdiClientControlAdded);
            mdiClient.ControlRemoved += new ControlEventHandler(this.OnMdiClientControlRemoved);
            mdiClient.Resize += new EventHandler(this.OnMdiClientResize);

            // The HandleCreated subscription is one-shot, because OnMdiClientHandleCreated removes
            // its own handler.
            if (!mdiClient.IsHandleCreated)
                mdiClient.HandleCreated += new EventHandler(this.OnMdiClientHandleCreated);
        }

        /// <summary>
        /// Reverses HookMdiClient. A null argument searches m_mdiParent.Controls, so in that case a
        /// parent must be set.
        /// </summary>
        private void UnhookMdiClient(MonoMdiClient mdiClient)
        {
            if (mdiClient == null)
            {
                foreach (MonoControl control in this.m_mdiParent.Controls)
                {
                    if (control is MonoMdiClient)
                    {
                        mdiClient = control as MonoMdiClient;
                        break;
                    }
                }
            }

            if (mdiClient == null)
                return;

            mdiClient.HandleCreated -= new EventHandler(this.OnMdiClientHandleCreated);
            mdiClient.ControlAdded -= new ControlEventHandler(this.OnMdiClientControlAdded);
            mdiClient.ControlRemoved -= new ControlEventHandler(this.OnMdiClientControlRemoved);
            mdiClient.Resize -= new EventHandler(this.OnMdiClientResize);

            this.m_mdiClient = null;
        }

        private void OnMdiClientResize(object sender, EventArgs e)
        {
            if (this.IsDisposing)
            {
            }
        }

        /// <summary>
        /// Detaches itself so that the handler runs at most once for each subscription.
        /// </summary>
        private void OnMdiClientHandleCreated(object sender, EventArgs e)
        {
            MonoControl control = sender as MonoControl;
            if (control != null)
                control.HandleCreated -= new EventHandler(this.OnMdiClientHandleCreated);
        }

        /// <summary>
        /// Creates a tab for a form newly added to the MDI client. This is skipped while
        /// initializing or restoring, and also when the form already has a tab. A control that is
        /// not a MonoForm becomes a null array element, which CreateMdiTabs skips, so no tab is
        /// created for it.
        /// </summary>
        private void OnMdiClientControlAdded(object sender, MonoControlEventArgs e)
        {
            if (this.IsInitializing)
                return;

            if (this.IsRestoringTabs)
                return;

            MonoMdiTab tab = this.GetTabFromForm(e.Control as MonoForm, false, false, false);

            if (tab != null)
                return;

            this.CreateTabsForForms(new MonoForm[] { e.Control as MonoForm });
        }

        /// <summary>
        /// While initializing, removals are ignored. Otherwise the removed form's tab is taken out
        /// of Tabs.
        /// </summary>
        private void OnMdiClientControlRemoved(object sender, MonoControlEventArgs e)
        {
            if (this.IsInitializing)
                return;

            System.Diagnostics.Debug.Assert(IsRestoringTabs == false, string.Format("A control [{0}] is being removed while deserializing.", e.Control));

            if (e.Control is MonoForm)
            {
                MonoMdiTab tab = this.GetTabFromForm(e.Control as MonoForm, false, false, false);

                this.Tabs.Remove(tab);
            }
        }


        /// <summary>
        /// Throws InvalidOperationException when a different manager is already registered for the
        /// form. Design mode and a null form are not checked, and a form registered to this same
        /// manager is allowed.
        /// </summary>
        private void EnsureOnlyOneTabbedMdiManager(MonoForm form)
        {
            if (this.DesignMode)
                return;

            if (form == null)
                return;

            IMonoTabbedMdiManager mgr = MonoMdiParentManager.GetTabbedMdiManager(form);

            System.Diagnostics.Debug.Assert(mgr != this, "The specified 'Form' is already associated with this 'UltraTabbedMdiManager' instance");

            if (mgr != null && mgr != this)
                throw new InvalidOperationException();
        }

        /// <summary>
        /// One-shot handler that unsubscribes itself on the parent's first handle creation.
        /// </summary>
        private void OnMdiParentHandleCreated(object sender, EventArgs e)
        {
            MonoControl control = sender as MonoControl;
            if (control != null)
            {
                control.HandleCreated -= new EventHandler(this.OnMdiParentHandleCreated);
            }
        }



        #endregion //UnhookMdiParent, HookMdiParent, OnMdiParentFormControlAdded/Removed, Hook/UnhookMdiClient, OnMdiClientControlAdded, OnMdiClientControlRemoved

        #region CreateTabsForForms

        /// <summary>
        /// The order matters here. Every tab first gets its persisted info and owner. Then
        /// InitializeTab is raised for all tabs before any form settings are applied, so handlers
        /// see tabs that are not yet configured. Only after that are visible tabs added to the
        /// group.
        /// </summary>
        private void CreateTabsForForms(MonoForm[] forms)
        {
            MonoMdiTab[] tabs = this.CreateMdiTabs(forms);

            // A null or empty result means the input held no forms, so there is nothing to do.
            if (tabs == null || tabs.Length == 0)
                return;

            for (int i = 0; i < tabs.Length; i++ )
            {
                MonoMdiTab tab = tabs[i];
                if (tab.IsCustomTab)
                    tab.PersistedInfo = tab.CustomMdiTab.UniqueId;

                tab.InitializeOwner(this);
                MonoForm form = tab.MdiChild;
            }

            // Fire the InitializeTab event
            foreach (MonoMdiTab tab in tabs)
            {
                MonoMdiTabEventArgs e = new MonoMdiTabEventArgs(tab);
                this.InvokeEvent(MonoTabbedMdiEventIds.InitializeTab, e);
            }

            // Only call InitializeTabFormSettings if the manager is enabled
            if (this.Enabled)
            {
                foreach(MonoMdiTab tab in tabs )
                    this.InitializeTabFormSettings(tab);
            }

            // Only add visible tabs to the group
            foreach (MonoMdiTab tab in tabs)
            {
                // Tabs for hidden forms are created and initialised but are left out of Tabs.
                // GetTabFromForm with verifyTabGroup adds them later when the form becomes
                // visible.
                if (tab.IsFormVisible)
                    this.Tabs.Add(tab);
            }
        }

        #endregion // CreateTabsForForms

        #region CreateMdiTabs, CreateMdiTab

        /// <summary>
        /// Builds one tab for each MonoForm in the collection, in enumeration order, and skips
        /// nulls and other objects. For example, items {form A, a label, form B} give an array of
        /// two tabs. It returns null when there is nothing to build.
        /// </summary>
        private MonoMdiTab[] CreateMdiTabs(System.Collections.ICollection forms)
        {
            if (forms == null || forms.Count == 0)
                return null;

            // The count is taken first so that the array is exactly the size of the forms found.
            int cntForms = forms.OfType<MonoForm>().Count();
            
            if(cntForms == 0)
                return null;

            MonoMdiTab[] tabs = new MonoMdiTab[cntForms];
            
            // The counter is reused as the write index for the second pass.
            cntForms = 0;

            foreach (object obj in forms)
            {
                if (!(obj is MonoForm))
                    continue;

                tabs[cntForms] = this.CreateMdiTab(obj as MonoForm);

                cntForms++;
            }

            return tabs;
        }


        /// <summary>
        /// Creates a mdi tab for the specified form
        /// </summary>
        /// <param name="form">The form from which to create the mdi tab.</param>
        /// <returns>The created mdi tab.</returns>
        /// <remarks>
        /// <p class="body">
        /// The default implementation of this method simply creates and returns
        /// an instance of <see cref="MonoMdiTab"/> 
        /// </p>
        /// </remarks>
        protected virtual MonoMdiTab CreateMdiTab(MonoForm form)
        {
            // Overrides may return a subclass of MonoMdiTab. A null form gives a null tab.
            if (form == null)
                return null;

            return new MonoMdiTab(form);
        }

        #endregion //CreateMdiTabs

        #region InvalidateControls

        /// <summary>
        /// Ensures that all the child elements of the control are up to date. Invalidates the 
        /// control to make sure that the control is refreshed when it is repainted next time.
        /// </summary>
        protected override void InvalidateControls()
        {
        }

        #endregion // InvalidateControls

        #region DirtyChildElements

        /// <summary>
        /// Dirties the child elements that are cached.
        /// </summary>
        protected override void DirtyChildElements()
        {
        }

        #endregion // DirtyChildElements

        #region ChangeControlsVisibleState

        /// <summary>
        /// Called when the control's visible state changes
        /// </summary>
        protected override void ChangeControlsVisibleState()
        {   
        }

        #endregion //ChangeControlsVisibleState

        #region ChangeControlsEnabledState

        /// <summary>
        /// Called when the control's enabled state changes.
        /// </summary>
        protected override void ChangeControlsEnabledState()
        {
        }

        #endregion //ChangeControlsEnabledState

        #region Dispose

        /// <summary>
        /// Releases the unmanaged resources used by the system and optionally releases the managed resources
        /// </summary>
        /// <param name="disposing"><b>true</b> to release managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // set the isDisposing flag
            //
            if (disposing)
            {
                // The flag is set before base disposal, so handlers that run during teardown
                // already see IsDisposing as true. It is never cleared afterwards.
                this.m_isDisposing = true;
            }

            base.Dispose(disposing);
        }
        #endregion //Dispose	

        #region OnInitializeTab

        /// <summary>
        /// Invokes the <see cref="InitializeTab"/> event
        /// </summary>
        /// <param name="e">Event arguments</param>
        /// <seealso cref="InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        protected virtual void OnInitializeTab(MonoMdiTabEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException();

            MdiTabEventHandler eventDelegate = (MdiTabEventHandler)(this.Events[MonoTabbedMdiManager.EventInitializeTab]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnInitializeTab	

        #region OnRestoreTab

        /// <summary>
        /// Invokes the <see cref="RestoreTab"/> event.
        /// </summary>
        /// <param name="e">Event Arguments</param>
        /// <seealso cref="RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        protected virtual void OnRestoreTab(MonoRestoreTabEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException();

            RestoreTabEventHandler eventDelegate = (RestoreTabEventHandler)(this.Events[MonoTabbedMdiManager.EventRestoreTab]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnRestoreTab	

        #region OnTabClosing

        /// <summary>
        /// Invokes the <see cref="TabClosing"/> event
        /// </summary>
        /// <param name="e">Provides arguments for the event.</param>
        /// <seealso cref="TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        protected virtual void OnTabClosing(MonoCancelableMdiTabEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException();

            CancelableMdiTabEventHandler eventDelegate = (CancelableMdiTabEventHandler)(this.Events[EventTabClosing]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnTabClosing	

        #region OnTabClosed

        /// <summary>
        /// Invokes the <see cref="TabClosed"/> event
        /// </summary>
        /// <param name="e">Provides arguments for the event.</param>
        /// <seealso cref="TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        protected virtual void OnTabClosed(MonoMdiTabEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException();

            MdiTabEventHandler eventDelegate = (MdiTabEventHandler)(this.Events[EventTabClosed]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnTabClosed	

        #region OnTabDragging

        /// <summary>
        /// Invokes the <see cref="TabDragging"/> event
        /// </summary>
        /// <param name="e">Provides arguments for the event.</param>
        /// <seealso cref="TabDragging"/>
        /// <seealso cref="TabDropped"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        protected virtual void OnTabDragging(MonoCancelableMdiTabEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException();

            CancelableMdiTabEventHandler eventDelegate = (CancelableMdiTabEventHandler)(this.Events[EventTabDragging]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnTabDragging	

        #region OnTabDropped

        /// <summary>
        /// Invokes the <see cref="TabDropped"/> event
        /// </summary>
        /// <param name="e">Provides arguments for the event.</param>
        /// <seealso cref="TabDropped"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        protected virtual void OnTabDropped(MonoMdiTabDroppedEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException();

            MdiTabDroppedEventHandler eventDelegate = (MdiTabDroppedEventHandler)(this.Events[EventTabDropped]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnTabDropped	

        #region OnTabSelecting

        /// <summary>
        /// Invokes the <see cref="TabSelecting"/> event
        /// </summary>
        /// <param name="e">Provides arguments for the event.</param>
        /// <seealso cref="TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        protected virtual void OnTabSelecting(MonoCancelableMdiTabEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException();

            CancelableMdiTabEventHandler eventDelegate = (CancelableMdiTabEventHandler)(this.Events[EventTabSelecting]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnTabSelecting	

        #region OnTabSelected

        /// <summary>
        /// Invokes the <see cref="TabSelected"/> event
        /// </summary>
        /// <param name="e">Provides arguments for the event.</param>
        /// <seealso cref="TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        protected virtual void OnTabSelected(MonoMdiTabEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException();

            MdiTabEventHandler eventDelegate = (MdiTabEventHandler)(this.Events[EventTabSelected]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnTabSelected	

        #region OnTabDisplayed

        /// <summary>
        /// Invokes the <see cref="TabDisplayed"/> event
        /// </summary>
        /// <param name="e">Provides arguments for the event.</param>
        /// <seealso cref="TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        protected virtual void OnTabDisplayed(MonoMdiTabEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException();

            MdiTabEventHandler eventDelegate = (MdiTabEventHandler)(this.Events[EventTabDisplayed]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnTabDisplayed	

        #region OnTabDisplaying
        /// <summary>
        /// Invokes the <see cref="TabDisplaying"/> event
        /// </summary>
        /// <param name="e">Provides arguments for the event.</param>
        /// <seealso cref="TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        protected virtual void OnTabDisplaying(MonoMdiTabEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException();

            MdiTabEventHandler eventDelegate = (MdiTabEventHandler)(this.Events[EventTabDisplaying]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnTabDisplaying	

        #region OnTabMoved

        /// <summary>
        /// Invokes the <see cref="TabMoved"/> event
        /// </summary>
        /// <param name="e">Provides arguments for the event.</param>
        /// <seealso cref="TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        protected virtual void OnTabMoved(MonoMdiTabEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException();

            MdiTabEventHandler eventDelegate = (MdiTabEventHandler)(this.Events[EventTabMoved]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnTabMoved	
       
        #region OnStoreTab

        /// <summary>
        /// Invokes the <see cref="StoreTab"/> event.
        /// </summary>
        /// <param name="e">Event Arguments</param>
        /// <seealso cref="StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        protected virtual void OnStoreTab(MonoStoreTabEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e", "A valid 'MonoStoreTabEventArgs' instance must be specified.");

            StoreTabEventHandler eventDelegate = (StoreTabEventHandler)(this.Events[EventStoreTab]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnStoreTab	

        #region OnTabActivated

        /// <summary>
        /// Invokes the <see cref="TabActivated"/> event
        /// </summary>
        /// <param name="e">Provides arguments for the event.</param>
        /// <seealso cref="TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        protected virtual void OnTabActivated(MonoMdiTabEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException();

            MdiTabEventHandler eventDelegate = (MdiTabEventHandler)(this.Events[MonoTabbedMdiManager.EventTabActivated]);
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        #endregion //OnTabActivated	

        #region InvokeEvent

        /// <summary>
        /// Central dispatch for every manager event. The event manager can block an event, and the
        /// in-progress count lets other code ask whether an event is being raised at that moment.
        /// </summary>
        internal void InvokeEvent(MonoTabbedMdiEventIds eventId, EventArgs e)
        {
            // Can we fire this event - based on our state
            if ( this.EventManager.CanFireEvent(eventId) == false )
                return;

            // An undefined id only stops in debug builds. In release builds execution continues,
            // and the switch has no matching case, so no event is raised.
            if (!Enum.IsDefined(typeof(MonoTabbedMdiEventIds), eventId))
            {
                System.Diagnostics.Debug.Fail(string.Format("Invalid eventId in InvokeEvent, id: {0}", eventId));
            }

            // flag that we are in the middle of invoking
            this.EventManager.IncrementInProgress(eventId);

            try
            {
                switch (eventId)
                {
                    case MonoTabbedMdiEventIds.InitializeTab:
                        // Arguments are cast with `as`. When the argument type does not match the
                        // event, null reaches the On method, and that method throws
                        // ArgumentNullException.
                        this.OnInitializeTab(e as MonoMdiTabEventArgs);
                        break;
                    case MonoTabbedMdiEventIds.RestoreTab:
                        this.OnRestoreTab(e as MonoRestoreTabEventArgs);
                        break;
                    case MonoTabbedMdiEventIds.TabClosing:
                        System.Diagnostics.Debug.Assert(e is MonoMdiTabClosingEventArgs);
                        this.OnTabClosing(e as MonoCancelableMdiTabEventArgs);
                        break;
                    case MonoTabbedMdiEventIds.TabClosed:
                        System.Diagnostics.Debug.Assert(e is MonoMdiTabClosedEventArgs);
                        this.OnTabClosed(e as MonoMdiTabEventArgs);
                        break;
                    case MonoTabbedMdiEventIds.TabDragging:
                        this.OnTabDragging(e as MonoCancelableMdiTabEventArgs);
                        break;
                    case MonoTabbedMdiEventIds.TabDropped:
                        this.OnTabDropped(e as MonoMdiTabDroppedEventArgs);
                        break;
                    case MonoTabbedMdiEventIds.TabSelecting:
                        this.OnTabSelecting(e as MonoCancelableMdiTabEventArgs);
                        break;
                    case MonoTabbedMdiEventIds.TabSelected:
                        this.OnTabSelected(e as MonoMdiTabEventArgs);
                        break;
                    case MonoTabbedMdiEventIds.TabDisplayed:
                        this.OnTabDisplayed(e as MonoMdiTabEventArgs);
                        break;
                    case MonoTabbedMdiEventIds.TabDisplaying:
                        this.OnTabDisplaying(e as MonoMdiTabEventArgs);
                        break;
                    case MonoTabbedMdiEventIds.TabMoved:
                        this.OnTabMoved(e as MonoMdiTabEventArgs);
                        break;
                    case MonoTabbedMdiEventIds.StoreTab:
                        this.OnStoreTab(e as MonoStoreTabEventArgs);
                        break;
                    case MonoTabbedMdiEventIds.TabActivated:
                        this.OnTabActivated(e as MonoMdiTabEventArgs);
                        break;
                }
            }
            finally
            {
                // flag that we are no longer in the middle of invoking
                this.EventManager.DecrementInProgress(eventId);
            }
        }

        #endregion //InvokeEvent	

        #endregion //Methods

        #region ISupportInitialize Members

        /// <summary>
        /// Defers hooking until EndInit, because HookMdiParent and HookMdiClient return early while
        /// this flag is set.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            this.m_isInitializing = true;

            this.OnBeginInit();
        }

        /// <summary>
        /// The flag is cleared before HookMdiParent, because HookMdiParent returns without doing
        /// anything while initializing.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            this.m_isInitializing = false;

            this.HookMdiParent();

            this.OnEndInit();
        }

        protected virtual void OnBeginInit()
        {
        }

        protected virtual void OnEndInit()
        {
        }

        #endregion //ISupportInitialize Members

        #region Properties


        #region Public Properties



        #region MdiTabControl

        internal MonoMdiTabControl MdiTabControl
        {
            get
            {
                // Created lazily on first access and then kept for the lifetime of the manager.
                return this.m_mdiTabControl ?? (this.m_mdiTabControl = new MonoMdiTabControl(this));
            }
        }

        #endregion //MdiTabControl	
        
        #region Appearances

        /// <summary>
        /// Returns a collection of appearance objects that are applied to the form images in the tabs.
        /// </summary>
        /// <seealso cref="MonoAppearancesCollection"/>
        /// <seealso cref="MonoMdiTab.IconAppearance"/>
        public MonoAppearancesCollection Appearances
        {
            get
            {
                // Created lazily. The change handler is subscribed once, together with creation.
                if (m_appearances == null)
                {
                    this.m_appearances = new MonoAppearancesCollection(this);
                    this.m_appearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                return m_appearances;
            }
        }
        #endregion //Appearances


        #region ImageList

        /// <summary>
        /// Returns or sets a value indicating the object that represents the collection of images available for use in mdi child forms
        /// </summary>
        /// <seealso cref="MonoAppearancesCollection"/> 
        public MonoImageList ImageList
        {
            get
            {
                return this.m_imageList;
            }
            set
            {
                // An equal reference is ignored, so no change notification is raised for a value
                // that has not changed.
                if ( this.m_imageList == value)
                    return;
                
                this.m_imageList = value;

                this.NotifyPropChange( MonoTabbedMdiPropertyIds.ImageList );
            }
        }
        #endregion // ImageList

        #region IsDisposing

        /// <summary>
        /// flag to indicate whether the control is disposing or not
        /// </summary>
        internal bool IsDisposing
        {
            get
            {
                return this.m_isDisposing;
            }
        }

        #endregion //IsDisposing


        #region EventManager

        /// <summary>
        /// Returns the event manager object. The EventManager class provides a way to control
        /// whether an event gets invoked or not.
        /// </summary>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public MonoTabbedMdiEventManager EventManager
        {
            get
            {
                return m_eventManager ?? (m_eventManager = new MonoTabbedMdiEventManager(this));
            }
        }

        #endregion //EventManager

        #region ActiveTab
        /// <summary>
        /// Returns a reference to the active tab.
        /// </summary>
        /// <seealso cref="MonoMdiTab"/>
        /// <seealso cref="MonoTabbedMdiManager.InitializeTab"/>
        /// <seealso cref="MonoTabbedMdiManager.RestoreTab"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabClosing"/>
        /// <seealso cref="MonoTabbedMdiManager.TabActivated"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplayed"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDisplaying"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDragging"/>
        /// <seealso cref="MonoTabbedMdiManager.TabDropped"/>
        /// <seealso cref="MonoTabbedMdiManager.TabMoved"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelected"/>
        /// <seealso cref="MonoTabbedMdiManager.TabSelecting"/>
        /// <seealso cref="MonoTabbedMdiManager.StoreTab"/>
        public MonoMdiTab ActiveTab
        {
            // Null when there is no parent or no active child. Otherwise the active form's
            // settings are initialised if needed, and a tab is created if it is missing. A tab
            // created by this call is not returned until the next access.
            get
            {
                if (this.MdiParent == null)
                    return null;

                MonoForm form = this.MdiParent.ActiveMdiChild;
                
                if (form == null)
                    return null;

                return this.GetTabFromForm(form, true, false, true);
            }
        }
        #endregion //ActiveTab

        #region MdiParent
        /// <summary>
        /// Gets and sets the MdiParent form
        /// </summary>
        /// <seealso cref="MonoForm.MdiParent"/>
        public MonoForm MdiParent
        {
            get
            {
                return this.m_mdiParent;
            }
            // The conflict check runs before anything is unhooked, so a rejected value leaves the
            // current parent fully hooked.
            set
            {
                if (this.m_mdiParent == value)
                    return;

                this.EnsureOnlyOneTabbedMdiManager(value);

                // The client is captured before the new parent is hooked, because hooking can
                // replace m_mdiClient.
                MonoMdiClient oldMdiClient = this.m_mdiClient;

                this.UnhookMdiParent();

                this.m_mdiParent = value;

                this.HookMdiParent();

                // The old client is cascaded only if it is still alive and the manager is enabled.
                if (oldMdiClient != null && this.Enabled && oldMdiClient.Disposing == false && oldMdiClient.IsDisposed == false)
                {
                    // When the MDI parent is changed, we need to synch the positions.
                    oldMdiClient.LayoutMdi(MonoMdiLayout.Cascade);
                }
            }
        }

        #endregion //MdiParent


        #endregion //Public Properties




        #region Private Properties


        #region EnabledChanging

        public event EventHandler EnabledChanging;

        #endregion EnabledChanging

        #region EnabledChanged

        public event EventHandler EnabledChanged;
        
        #endregion //EnabledChanged


        #region ImageSize

        /// <summary>
        /// Defaults to 16x16.
        /// </summary>
        private Size m_imageSize = ImageSizeDefault;

        /// <summary>
        /// Specifies the size of form image when displayed in the tab.
        /// </summary>        
        /// <seealso cref="MonoTabbedMdiManager.ImageList"/>
        public Size ImageSize
        {
            get
            {
                return this.m_imageSize;
            }
            set
            {
                // Setting the same value returns before validation, and no notification is raised.
                if ( m_imageSize == value )
                    return;

                // Zero width or height is accepted. Only negative values are rejected.
                if (value.Width < 0 || value.Height < 0)
                    throw new ArgumentOutOfRangeException();

                this.m_imageSize = value;

                this.NotifyPropChange( MonoTabbedMdiPropertyIds.ImageSize );
            }
        }

        #endregion //ImageSize

        #region Tabs

        private MonoMdiTabsCollection m_tabs;

        /// <summary>
        /// Collection of mdi tabs created by this component.
        /// </summary>
        public MonoMdiTabsCollection Tabs
        {
            get
            {
                // Created lazily. The sub-object change handler is attached once, when the
                // collection is created.
                if (this.m_tabs == null)
                {
                    this.m_tabs = new MonoMdiTabsCollection();

                    this.m_tabs.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                return m_tabs;
            }
        }

        #endregion //Tabs

        #region IsInitializing

        internal bool IsInitializing
        {
            get
            {
                return this.m_isInitializing;
            }
        }

        #endregion //IsInitializing

        #region IsRestoringTabs

        private bool IsRestoringTabs
        {
            get
            {
                return this.m_isRestoringTabs;
            }
        }

        #endregion //IsRestoringTabs

        #region SubObjectPropChangeHandler

        /// <summary>
        /// Returns the on demand created SubObjectPropChangeEventHandler 
        /// </summary>
        /// <returns>The delegate which will get called when a sub object property changes.</returns>
        protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
        {
            get
            {
                // A single delegate instance is cached so that the same object is attached to
                // every sub-object and can later be removed from each one.
                if (this.m_subObjectPropChangeHandler == null)
                    this.m_subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(this.OnSubObjectPropChanged);

                return this.m_subObjectPropChangeHandler;
            }
        }
        #endregion //SubObjectPropChangeHandler




        #endregion




        #endregion Properties
    }
}
