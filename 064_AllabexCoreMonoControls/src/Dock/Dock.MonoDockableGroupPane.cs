using System;
using System.Drawing;
using Allabex.Core.MonoControls;
using PropertyCategories = Allabex.Core.MonoControls.Dock.PropertyCategories;

namespace Allabex.Core.MonoControls.Dock
{
    /// <summary>
    /// A pane that can manage the layout of its panes. Can layout its panes horizontally, vertically, in tabs, or in sliding groups.
    /// </summary>
    public class MonoDockableGroupPane : MonoDockablePaneBase
    {
        internal const ChildPaneStyle ChildPaneStyleDefault = ChildPaneStyle.HorizontalSplit;
        private const int SelectedTabIndexDefault = 0;

        private MonoDockablePanesCollection panes = null;
        private MonoPaneSettings defaultPaneSettings = null;
        private ChildPaneStyle childPaneStyle = ChildPaneStyle.HorizontalSplit;
        private int selectedTabIndex = 0;

        /// <summary>
        /// Creates a new instance of DockablePane
        /// </summary>
        /// <param name="internalId"></param>
        /// <param name="floatingParentId"></param>
        /// <param name="floatingIndex"></param>
        /// <param name="dockedParentId"></param>
        /// <param name="dockedIndex"></param>
        public MonoDockableGroupPane(Guid internalId,
            Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex)
            : base(internalId, floatingParentId, floatingIndex, dockedParentId, dockedIndex)
        {
        }

        /// <summary>
        /// Creates a new instance of MonoDockableGroupPane
        /// </summary>
        public MonoDockableGroupPane()
        {
        }

        /// <summary>
        /// Creates a new instance of MonoDockableGroupPane
        /// </summary>
        /// <param name="key"></param>
        public MonoDockableGroupPane(string key)
            : base(key)
        {
        }

        /// <summary>
        /// Creates a new instance of MonoDockableGroupPane
        /// </summary>
        /// <param name="key"></param>
        /// <param name="text"></param>
        public MonoDockableGroupPane(string key, string text)
            : base(key, text)
        {
        }

        #region Instance Properties

        /// <summary>
        /// Returns a collection of Dock Panes.
        /// </summary>
        public MonoDockablePanesCollection Panes
        {
            get
            {
                if (this.panes == null)
                {
                    this.panes = new MonoDockablePanesCollection(this);
                    if (Manager != null)
                        this.panes.InitControl(Manager, this);
                    this.panes.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                return this.panes;
            }
        }

        /// <summary>
        /// Gets the settings that represent default settings to be applied when a pane is docked into our Panes collection.
        /// </summary>
        public MonoPaneSettings DefaultPaneSettings
        {
            get
            {
                if (this.defaultPaneSettings == null)
                {
                    this.defaultPaneSettings = new MonoPaneSettings();
                    if (Manager != null)
                    {
                    }
                    this.defaultPaneSettings.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return this.defaultPaneSettings;
            }
        }

        /// <summary>
        /// Determines if the DefaultPaneSettings property needs to be serialized.
        /// </summary>
        public bool HasDefaultPaneSettings
        {
            get { return (null != this.defaultPaneSettings); }
        }

        /// <summary>
        /// Determines the layout of our child panes.
        /// </summary>
        public ChildPaneStyle ChildPaneStyle
        {
            get { return this.childPaneStyle; }
            set
            {
                if (this.childPaneStyle == value)
                    return;
                this.childPaneStyle = value;
            }
        }

        /// <summary>
        /// Gets whether this pane is visible.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                if (Closed)
                    return false;
                MonoDockManager manager = this.Manager;
                if (manager == null)
                    return false;
                return false;
            }
        }

        /// <summary>
        /// Returns true if this pane has an active child pane.
        /// </summary>
        public override bool IsActive
        {
            get
            {
                return null != this.ActivePane;
            }
        }

        /// <summary>
        /// Returns the minimum size for this pane, including our zero-based child pane minimum size depending on 
        /// our offspring child panes.
        /// </summary>
        protected internal override Size ActualMinimumSize
        {
            get
            {
                Size size = base.ActualMinimumSize;

                Size minSizeOffspring = new Size(0, 0);
                ChildPaneStyle childPaneStyle = this.ChildPaneStyle;

                // The returned size can have 0 for its width and/or height. The reason is that
                // the width and height are independent when it comes to zero based pane lists.
                // For example, if Width is zero, it means that there are some child panes
                // that don't have a limited width and if the Height is zero it means that there 
                // are child panes that don't have a limited height. 
                if (minSizeOffspring.IsEmpty)
                    return size;
                else if (size.IsEmpty)
                    return minSizeOffspring;

                if (size.Width < minSizeOffspring.Width)
                    size.Width = minSizeOffspring.Width;

                if (size.Height < minSizeOffspring.Height)
                    size.Height = minSizeOffspring.Height;

                return size;
            }
        }

        /// <summary>
        /// Returns the maximum size for this pane, including our maximum child pane limits (in case we have a zero-based pane) 
        /// and the maximum boundaries of this pane (as this pane itself should not go over its limits).
        /// </summary>
        protected internal override Size ActualMaximumSize
        {
            get
            {
                // Get this pane's maximum dimensions.
                Size size = base.ActualMaximumSize;

                bool noHeightLimit = false,
                    noWidthLimit = false;

                Size maxSizeOffspring = new Size(0, 0);
                ChildPaneStyle childPaneStyle = this.ChildPaneStyle;

                // Make sure this pane's maximum dimensions are not smaller than its minimum ones, to avoid invalid rectangles.
                Size minSize = ActualMinimumSize;
                if (!size.IsEmpty)
                {
                    if (size.Width < minSize.Width)
                        size.Width = minSize.Width;

                    if (size.Height < minSize.Height)
                        size.Height = minSize.Height;
                }

                // The returned size can have 0 for its width and/or height. The reason is that
                // the width and height are independent when it comes to zero based pane lists.
                // For example, if Width is zero, it means that there are some child panes
                // that don't have a limited width and if the Height is zero it means that there 
                // are child panes that don't have a limited height. 
                if (maxSizeOffspring.Width == 0)
                    noWidthLimit = true;

                if (maxSizeOffspring.Height == 0)
                    noHeightLimit = true;

                // Make sure the child panes' maximum dimensions are not smaller than this pane's minimum ones, to avoid invalid rectangles.
                if (!maxSizeOffspring.IsEmpty)
                {
                    if (maxSizeOffspring.Width < minSize.Width)
                        maxSizeOffspring.Width = minSize.Width;

                    if (maxSizeOffspring.Height < minSize.Height)
                        maxSizeOffspring.Height = minSize.Height;
                }

                // If the returned height was 0 it means that we should not apply
                // any restriction to the height. The same logic for the width below.
                if (noHeightLimit)
                    maxSizeOffspring.Height = 0;
                if (noWidthLimit)
                    maxSizeOffspring.Width = 0;

                if (size.IsEmpty)
                    return maxSizeOffspring;
                else if (maxSizeOffspring.IsEmpty)
                    return size;

                if (size.Width > maxSizeOffspring.Width && !noWidthLimit)
                    size.Width = maxSizeOffspring.Width;

                if (size.Height > maxSizeOffspring.Height && !noHeightLimit)
                    size.Height = maxSizeOffspring.Height;

                return size;
            }
        }

        /// <summary>
        /// Returns the active pane. The active pane is the currently selected pane in a tabbed group and the maximized 
        /// child in a sliding tab or window group.
        /// </summary>
        internal MonoDockablePaneBase ActivePane
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets/sets the visible index of the selected pane of a tabbed pane.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <b>SelectedTabIndex</b> property is used to get and set the visible index the current
        /// selected pane of a tabbed panes or the current maximized child in a sliding tab or 
        /// window pane group. The default value is 0.
        /// </para>
        /// <para class="body">
        /// By getting the <b>SelectedTabIndex</b> property, an application determines which child 
        /// pane of a parent group is currently the selected pane. This can be
        /// useful for both tabbed and sliding tab pane groups. In a tabbed group, every child pane
        /// is associated with a tab and this property allows the application to determine which 
        /// child pane's tab is currently selected. In a sliding tab group, only one child pane can
        /// be visible above a tab in a sliding group and this property allows the application to
        /// determine which child pane's tab is currently selected.
        /// </para>
        /// <para class="body">
        /// By setting the <b>SelectedTabIndex</b> property, an application can determine which
        /// child pane in a parent group of child panes should be the selected child pane. This is
        /// useful for both tabbed and sliding tab pane groups. For a tabbed group, an application can
        /// cause a specified child pane to be selected by setting the SelectedTabIndex to the 
        /// visible index of the child pane's tab. For a sliding tab group, an application can display a
        /// specified child pane by setting the SelectedTabIndex to the visible index of the child 
        /// pane's tab.
        /// </para>
        /// </remarks>
        public int SelectedTabIndex
        {
            get
            {
                return this.selectedTabIndex;
            }

            set
            {
                if (value == this.selectedTabIndex)
                    return;

                this.selectedTabIndex = value;

                if (null == this.Manager)
                    return;

            }
        }

        /// <summary>
        /// Returns the maximized child pane (maximized tab panel of a sliding tab or window group or maximized pane 
        /// of a maximizable child pane group).
        /// </summary>
        internal MonoDockablePaneBase MaximizedChild
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true if we have a maximized child pane.
        /// </summary>
        internal bool HasMaximizedChild
        {
            get { return null != this.MaximizedChild; }
        }

        /// <summary>
        /// Determines if our Panes collection has at least one MonoDockableControlPane child that is visible.
        /// </summary>
#if DEBUG
        /// <seealso cref="MonoDockablePanesCollection"/>
        /// <seealso cref="MonoDockableControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasVisibleChildControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasChildControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithFloatingParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithDockedParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithoutFloatingParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithoutDockedParent"/>
#endif      
        internal bool HasVisibleChildControlPane
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines if our Panes collection has at least one MonoDockableControlPane child with a floating parent.
        /// </summary>
#if DEBUG
        /// <seealso cref="MonoDockablePanesCollection"/>
        /// <seealso cref="MonoDockableControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasVisibleChildControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasChildControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithFloatingParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithDockedParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithoutFloatingParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithoutDockedParent"/>
#endif
        internal bool HasControlPaneWithFloatingParent
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines if our Panes collection has at least one MonoDockableControlPane child with a docked parent.
        /// </summary>
#if DEBUG
        /// <seealso cref="MonoDockablePanesCollection"/>
        /// <seealso cref="MonoDockableControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasVisibleChildControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasChildControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithFloatingParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithDockedParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithoutFloatingParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithoutDockedParent"/>
#endif
        internal bool HasControlPaneWithDockedParent
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines if our Panes collection has at least one MonoDockableControlPane child with the FloatingParentId equals Guid.Empty.
        /// </summary>
#if DEBUG
        /// <seealso cref="MonoDockablePanesCollection"/>
        /// <seealso cref="MonoDockableControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasVisibleChildControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasChildControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithFloatingParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithDockedParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithoutFloatingParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithoutDockedParent"/>
#endif
        internal bool HasControlPaneWithoutFloatingParent
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines if our Panes collection has at least one MonoDockableControlPane child with the DockedParentId equals Guid.Empty.
        /// </summary>
#if DEBUG
        /// <seealso cref="MonoDockablePanesCollection"/>
        /// <seealso cref="MonoDockableControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasVisibleChildControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasChildControlPane"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithFloatingParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithDockedParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithoutFloatingParent"/>
        /// <seealso cref="MonoDockableGroupPane.HasControlPaneWithoutDockedParent"/>
#endif
        internal bool HasControlPaneWithoutDockedParent
        {
            get
            {
                return false;
            }
        }

        #endregion //Instance Properties		
	

        #region Instance Methods

        #region Public Methods

        /// <summary>
        /// Resets the DefaultPaneSettings property to default values
        /// </summary>
        public void ResetDefaultPaneSettings()
        {
        }

        /// <summary>
        /// Determines whether the specified pane can be parented by this pane.
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected internal override bool CanParent(MonoDockablePaneBase pane)
        {
            if (pane == this || pane == null)
                return false;
            else if (this.Parent == null)
                return true;

            return this.Parent.CanParent(pane);
        }

        /// <summary>
        /// Determines if our Panes collection has at least one MonoDockableControlPane child.
        /// </summary>
        /// <param name="recursive">If true, the child collections are also searched.</param>
        /// <returns></returns>
        internal bool HasChildControlPane(bool recursive)
        {
            return false;
        }

        /// <summary>
        /// Resets the group pane to its default values.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            this.ResetDefaultPaneSettings();

            this.ChildPaneStyle = ChildPaneStyle.HorizontalSplit;
            this.SelectedTabIndex = SelectedTabIndexDefault;
        }

        /// <summary>
        /// Returns the next visible pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        public MonoDockablePaneBase GetNextVisiblePane(MonoDockablePaneBase pane)
        {
            return null;
        }

        /// <summary>
        /// Returns the previous visible pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        public MonoDockablePaneBase GetPreviousVisiblePane(MonoDockablePaneBase pane)
        {
            return null;
        }

        /// <summary>
        /// Returns the string that represents this pane.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (this.Key != null && this.Key.Length > 0)
                return string.Format("MonoDockableGroupPane ({0}) - {1}", this.ChildPaneStyle.ToString(), this.Key);
            else
                return string.Format("MonoDockableGroupPane - {0}", this.ChildPaneStyle.ToString());
        }

        /// <summary>
        /// Brings this pane into view by making it the current 'active' pane.
        /// </summary>
        /// <remarks>
        /// If this pane is not a control pane, this pane will show its active child and basically bring it into view.
        /// </remarks>
        /// <returns>True if the pane was activated successfully</returns>
        public override bool Activate()
        {
            if (IsActive)
                return true;

            return false;
        }

        /// <summary>
        /// Verifies that a MonoDockablePane is a child of ours.
        /// </summary>
        /// <param name="pane">pane to match.</param>
        /// <param name="recursive">If true, the MonoDockablePane child collection is also searched.</param>
        /// <returns>True if the MonoDockablePane is a child of ours</returns>
        /// <remarks>
        /// If the the recursive parameter is true, then this method will return true if the specified pane is our child or belongs to a child 
        /// collection.
        /// </remarks>
        public bool Contains(MonoDockablePaneBase pane, bool recursive)
        {
            return false;
        }

        #endregion //Public Methods

        #region Internal Methods

        /// <summary>
        /// Internally called to initialize the control and its child objects by associating it with a specified 
        /// MonoDockManager instance.
        /// </summary>
        /// <param name="manager"></param>
        protected internal override void InitControl(MonoDockManager manager)
        {
            // Don't initialize the same manager twice
            // This might be called multiple times when initializing the appearance or child panes
            if (manager == this.Manager)
                return;


            base.InitControl(manager);
        }

        /// <summary>
        /// Hides the controls of this pane.
        /// </summary>
        protected internal override void HideControls()
        {
        }

        /// <summary>
        /// Internal to determine if the specified chlid pane can be maximized.
        /// </summary>
        internal bool CanMaximizePane(MonoDockablePaneBase pane)
        {
            switch (this.ChildPaneStyle)
            {
                case ChildPaneStyle.SlidingGroup:
                case ChildPaneStyle.TabGroup:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true if the specified pane is effectively minimized, the same as its <see cref="MonoDockablePaneBase.Minimized"/> property,
        /// but taking into account the fact that if we have a maximized child pane, all the other child panes will be minimized.
        /// </summary>
        /// <remarks>
        /// This method is used internally to verify the minimized state of a floating pane's child panes, since
        /// if the floating window is maximized, all of its child panes will be displayed as minimized even though
        /// their <b>Minimized</b> property will return false.
        /// </remarks>
        internal bool IsPaneMinimized(MonoDockablePaneBase pane)
        {
            if (pane == null)
                throw new ArgumentNullException();
            MonoDockablePaneBase maximizedPane = this.MaximizedChild;
            if (pane == maximizedPane)
                return false;
            else if (maximizedPane != null)
                return true;
            return pane.Minimized;
        }

        /// <summary>
        /// Returns the visible index of the specified pane or -1 if it's not visible
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        internal int GetVisibleIndexOf(MonoDockablePaneBase pane)
        {
        	return -1;
        }

        /// <summary>
        /// Overridden. Creates a new instance of DockablePane
        /// </summary>
        /// <returns>A new instance of DockablePane</returns>
        protected internal override MonoDockablePaneBase CreateNewPane()
        {
            return new MonoDockableGroupPane();
        }

        /// <summary>
        /// Overridden. Initializes an object's properties from another pane.
        /// </summary>
        /// <param name="source">Object from where the properties are initialized from</param>
        /// <param name="categories">Which categories to copy</param>
        protected internal override void InitializeFrom(MonoDockablePaneBase source, PropertyCategories categories)
        {
            if (categories == PropertyCategories.None)
                return;

            // group style can't be applied because the source can't be different
            // than a MonoDockableGroupPane
            base.InitializeFrom(source, categories);
            MonoDockableGroupPane src = source as MonoDockableGroupPane;
            if (src == null)
                return;

            // apply the style
            if ((categories & PropertyCategories.General) != 0)
            {
                this.childPaneStyle = src.childPaneStyle;
                this.selectedTabIndex = src.selectedTabIndex;
            }
        }

        /// <summary>
        /// Resolves the appearance of the client area
        /// </summary>
        internal void ResolveClientAreaAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
        {
        }

        /// <summary>
        /// Verifies the TabInfo collection;
        /// </summary>
        internal void VerifyTabInfoCollection()
        {
        }

        /// <summary>
        /// Internally called when a pane is added to our collection.
        /// </summary>
        /// <param name="pane"></param>
        protected internal virtual void ItemAdded(MonoDockablePaneBase pane)
        {
            if (this.Manager != null)
            {
                // Update the parenting and showing parents
                if (this.DockedState == DockedState.Floating)
                    pane.SetParentFloating(this);
                else
                    pane.SetParentDocked(this);

                pane.InitControl(this.Manager);
            }
            this.SynchronizeChildPaneInfo(true);

        }

        /// <summary>
        /// Internally called whe na pane is removed from our collection
        /// </summary>
        /// <param name="pane"></param>
        protected internal virtual void ItemRemoved(MonoDockablePaneBase pane)
        {
            // just remove any tabpage association
            pane.ResetTabItemTag();
            this.SynchronizeChildPaneInfo();
        }

        #endregion //Internal Methods

        #region Private Methods

        #region ItemRemoving

        /// <summary>
        /// Called before a child pane is removed.
        /// </summary>
        internal void ItemRemoving(MonoDockablePaneBase pane)
        {
        }

        #endregion //ItemRemoving

        /// <summary>
        /// This method is called to ensure the active tab is selected.
        /// </summary>
        internal void EnsureActiveTabIsSelected()
        {
        }

        /// <summary>
        /// Overloaded. Synchronizes the TabItem collection depending on the ChildPaneStyle and displays the appropriate
        /// child pane.
        /// </summary>
        private void SynchronizeChildPaneInfo()
        {
            this.SynchronizeChildPaneInfo(false);
        }

        private void SynchronizeChildPaneInfo(bool ensureActiveTabIsSelected)
        {
            if (this.Manager == null)
                return;
        }

        /// <summary>
        /// Updates the parent when parent docked action happens. This has to happen when pane is docked from a floating window.
        /// </summary>
        internal void UpdateParent(DockedState stateChanging)
        {

        }


        #endregion // Private Methods

        #endregion //Instance Methods
    }
}
