using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;

using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Mdi
{
  /// <summary>
  /// This class represents a tab for an mdi child form hosted by a
  /// <see cref="Mdi.MonoTabbedMdiManager"/>.
  /// </summary>
  public class MonoMdiTab : KeyedSubObjectBase, IMonoTabItem
  {
    #region Private Members

    private MonoMdiTabSettings m_settings;
    private MonoMdiTabSettingsResolved m_settingsResolved;
    private MonoForm m_form;
    private object m_persistedInfo;
    private string m_text;
    private string m_tooltip;
    private object m_tabItemTag;
    /// <summary>
    /// Cached position in the manager's tab collection; -1 means unknown or not hosted. Index
    /// re-checks it against the collection before trusting it.
    /// </summary>
    private int m_cachedIndex = -1;
    private object m_owner;
    private MonoMdiChildSettings m_formSettings;

    private Icon m_icon;
    private Image m_iconImage;
    private Stream m_iconStream;

    /// <summary>
    /// Close reason reported in the closing and closed events. Close(reason) swaps it in only for
    /// one call and then restores it, so a plain Close() reports CloseMethod.
    /// </summary>
    private MonoMdiTabCloseReason m_currentCloseReason = MonoMdiTabCloseReason.CloseMethod;
    private int mdiChildIndex = -1;

    /// <summary>
    /// Set only while Close() runs, so the form's own Closing and Closed handlers stay silent and
    /// the tab events are not raised twice.
    /// </summary>
    private bool m_isClosingTab;

    #endregion //Private Members

    #region Constructor

    /// <summary>
    /// Initializes a new <b>MdiTab</b>
    /// </summary>
    protected internal MonoMdiTab(MonoForm form)
    {
      // Goes through MdiChild so the form's events are hooked right from construction.
      this.MdiChild = form;
    }

    #endregion Constructor

    #region Properties

      #region Public

    /// <summary>
    /// Returns the <see cref="MonoMdiTabSettings"/> instance associated with this
    /// particular tab.
    /// </summary>
    public MonoMdiTabSettings Settings
    {
      get
      {
        // Settings are created on first read. HasSettings stays false until then, which lets
        // ResetSettings and OnDispose skip work when no one ever touched them.
        if (null == m_settings)
        {
          m_settings = new MonoMdiTabSettings(this);
          // Forwards settings changes to OnSubObjectPropChanged; OnDispose detaches this handler.
          m_settings.SubObjectPropChanged += SubObjectPropChangeHandler;
        }

        return m_settings;
      }
    }


    /// <summary>
    /// Returns true if settings were defined for the tab. The initial value is false.
    /// </summary>
    public bool HasSettings { get { return null != m_settings; } }


    /// <summary>
    /// Returns the resolved <see cref="MonoMdiTabSettingsResolved"/> instance that can be
    /// queried for resolved <see cref="MonoMdiTabSettings"/>.
    /// </summary>
    public MonoMdiTabSettingsResolved SettingsResolved
    {
      get
      {
        if (null == m_settingsResolved)
          m_settingsResolved = new MonoMdiTabSettingsResolved(this);

        return m_settingsResolved;
      }
    }


    /// <summary>
    /// Returns the associated mdi child form from which the content of the mdi tab is provided.
    /// </summary>
    public MonoForm Form { get { return m_form; } }

    /// <summary>
    /// Returns the <see cref="MonoTabbedMdiManager"/> that is hosting this <b>MonoMdiTab</b>
    /// or null if the tab is not contained within a manager.
    /// </summary>
    public MonoTabbedMdiManager Manager { get { return m_owner as MonoTabbedMdiManager; } }

    /// <summary>
    /// Returns true if the tab is currently active.
    /// </summary>
    public bool IsFormActive
    {
      get
      {
        MonoTabbedMdiManager mdiManager = this.Manager;

        return null != mdiManager && mdiManager.ActiveTab == this;
      }
    }


    /// <summary>
    /// Returns true if the form to which this tab refers is in the enabled state.
    /// </summary>
    public bool IsFormEnabled
    {
      get
      {
        MonoForm mc = this.Form;

        return null != mc && mc.Enabled;
      }
    }


    /// <summary>
    /// Returns true if the form to which this tab refers is in the visible state.
    /// </summary>
    public bool IsFormVisible
    {
      get
      {
        MonoForm mc = this.Form;

        return null != mc && mc.Visible && !mc.IsDisposed;
      }
    }


    /// <summary>
    /// Returns or sets any object associated with the tab that should be persisted.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The object assigned to this property must be serializable.
    /// </para>
    /// </remarks>
    public object PersistedInfo
    {
      get { return m_persistedInfo; }

      set
      {
        // Assigning the same value does nothing, so no property change is raised for it.
        if (value == m_persistedInfo) return;

        // Checked only in debug builds; a release build accepts any object.
        Debug.Assert(null == value || value.GetType().IsSerializable,
          "The specified 'PersistedInfo' is not serializable.");

        m_persistedInfo = value;
        NotifyPropChange(MonoTabbedMdiPropertyIds.PersistedInfo);
      }
    }


    /// <summary>
    /// Returns whether the tab is selected. The tab does not track its selection and always returns false.
    /// </summary>
    public bool IsSelected { get { return false; } }


    /// <summary>
    /// Returns or sets the text corresponding to the tab.
    /// </summary>
    /// <value>
    /// The text to be displayed within the tab. If null, then the tab will be resolved as
    /// described in <see cref="TextResolved"/>. The initial value for this property is a null reference.
    /// </value>
    /// <seealso cref="ResetText"/>
    /// <seealso cref="TextResolved"/>
    /// <seealso cref="ToolTip"/>
    public string Text
    {
      get { return m_text; }

      set
      {
        if (value == m_text)
          return;

        m_text = value;
        NotifyPropChange(MonoTabbedMdiPropertyIds.Text);
      }
    }


    /// <summary>
    /// Returns the resolved string corresponding to the tab.
    /// </summary>
    /// <value>
    /// <p class="body">The return value is determined as follows:</p>
    /// <ol>
    /// <li><p class="body">If the <see cref="Text"/> property is not null, it
    /// will be returned.</p>
    /// </li>
    /// <li><p class="body">If the corresponding tab implements <see cref="IMonoCustomMdiTab"/>
    /// with a non-null <see cref="IMonoCustomMdiTab.Text"/> property, its value will be returned.</p>
    /// </li>
    /// <li><p class="body">Otherwise, the text of the <see cref="Form"/> will be
    /// returned, or an empty string if there is no form.</p>
    /// </li>
    /// </ol>
    /// </value>
    /// <seealso cref="Text"/>
    /// <seealso cref="CustomMdiTab"/>
    /// <seealso cref="IsCustomTab"/>
    /// <seealso cref="ResetText"/>
    public string TextResolved
    {
      get
      {
        // An explicit Text, even an empty string, wins. Only null falls through to the custom tab
        // and then to the form caption.
        if (null != this.Text)
          return this.Text;

        string text = null;

        if (this.IsCustomTab)
          text = this.CustomMdiTab.Text;

        if (null != text)
          return text;

        

        return this.Form != null ? this.Form.Text : string.Empty;
      }
    }


    /// <summary>
    /// Returns or sets the text to show in a tooltip when to the mouse hovers over the tab or null
    /// to cause the tab's text to appear in the tooltip if the tab does not fit.
    /// </summary>
    /// <seealso cref="Text"/>
    /// <seealso cref="TextResolved"/>
    /// <seealso cref="ToolTipResolved"/>
    public string ToolTip
    {
      get { return m_tooltip; }

      set
      {
        if (m_tooltip == value)
          return;

        m_tooltip = value;
        NotifyPropChange(MonoTabbedMdiPropertyIds.ToolTip);
      }
    }


    /// <summary>
    /// Returns the resolved string corresponding to the tooltip that that should be
    /// displayed as the mouse hovers over the tab.
    /// </summary>
    /// <value>
    /// <p class="body">The return value is determined as follows:</p>
    /// <ol>
    /// <li><p class="body">If the <see cref="ToolTip"/> property is not null, it
    /// will be returned.</p>
    /// </li>
    /// <li><p class="body">If the corresponding tab implements <see cref="IMonoCustomMdiTab"/>,
    /// its <see cref="IMonoCustomMdiTab.ToolTip"/> property will be returned.</p>
    /// </li>
    /// <li><p class="body">Otherwise null is returned.</p>
    /// </li>
    /// </ol>
    /// </value>
    /// <seealso cref="ToolTip"/>
    /// <seealso cref="CustomMdiTab"/>
    /// <seealso cref="IsCustomTab"/>
    /// <seealso cref="TextResolved"/>
    public string ToolTipResolved
    {
      get
      {
        if (null != this.ToolTip)
          return this.ToolTip;

        if (this.IsCustomTab)
          return this.CustomMdiTab.ToolTip;

        return null;
      }
    }


    /// <summary>
    /// Indicates if the form of the tab implements <see cref="IMonoCustomMdiTab"/>.
    /// </summary>
    /// <seealso cref="CustomMdiTab"/>
    public bool IsCustomTab { get { return null != this.CustomMdiTab; } }


    /// <summary>
    /// Returns the index of the tab within the <see cref="MonoMdiTabsCollection"/>.
    /// </summary>
    /// <value>
    /// <p class="body">The index of the associated tab within the <see cref="MonoMdiTabsCollection"/> to which the tab
    /// belongs. If the tab is not contained within the a <see cref="MonoTabbedMdiManager"/>, then -1 is returned.</p>
    /// </value>
    public int Index
    {
      get
      {
        MonoMdiTabsBaseCollection tabs = null;

        if (null != this.Manager)
          tabs = this.Manager.Tabs;

        if (null == tabs)
          m_cachedIndex = -1;
        else if (m_cachedIndex < 0 || m_cachedIndex >= tabs.Count || tabs[m_cachedIndex] != this)
        {
          m_cachedIndex = tabs.IndexOf(this);
        }

        return m_cachedIndex;
      }
    }

    #endregion Public
  
      #region Internal

    internal MonoForm MdiChild
    {
      get { return m_form; }

      set
      {
        // Returning early keeps the handlers from being unhooked and hooked again on the same
        // form.
        if (value == m_form)
          return; // no work

        // Unhooking runs before the field changes, so handlers are removed from the old form. It
        // also restores the old form's settings and drops the cached icon image.
        this.UnhookForm();

        m_form = value;

        // With no form the saved form settings are dropped. When the form is replaced by another
        // one the object is kept, and IsFormInitialized keeps its value.
        if (null == m_form)
          m_formSettings = null;

        this.HookForm();
      }
    }


    internal bool IsFormInitialized
    {
      get { return null != m_formSettings && m_formSettings.IsInitialized; }
    }


    internal IMonoCustomMdiTab CustomMdiTab
    {
      get { return this.Form as IMonoCustomMdiTab; }
    }


    // used during docking manager initialization to avoid invoking methods
    // on a form that has not been completely created. This may happen while the
    // handle is being created and we are setting the size or other properties
    // resulting in error since the handle is created on the container not on the
    // form and it results in an exception when the form is activated
    internal bool CanActivate
    {
      get
      {
        // All four checks are needed. A form that is hidden, being disposed or already disposed
        // must not be activated.
        return null != m_form &&
          m_form.Visible &&
          !m_form.Disposing &&
          !m_form.IsDisposed;
      }
    }


    internal int MdiChildIndex { get { return this.mdiChildIndex; } }


    private bool IsHotTrackTab
    {
      get
      {
        return false;
      }
    }


    private bool DoesFormHaveIcon
    {
      get
      {
        return null != m_form && null != m_form.Icon;
      }
    }


    internal Image FormIcon
    {
      get
      {
        this.CreateFormIcon();
        return m_iconImage;
      }
    }


    private bool IsVertical
    {
      get
      {
        return false;
      }
    }
    #endregion Internal

    #endregion Properties


    #region Methods

      #region Public
   
    /// <summary>
    /// Resets the <see cref="Settings"/> to their default values.
    /// </summary>
    /// <seealso cref="Settings"/>
    /// <seealso cref="HasSettings"/>
    /// <seealso cref="Reset"/>
    public void ResetSettings()
    {
      if (this.HasSettings)
        this.Settings.Reset();
    }


    /// <summary>
    /// Resets the <see cref="PersistedInfo"/> to null.
    /// </summary>
    /// <seealso cref="PersistedInfo"/>
    /// <seealso cref="Reset"/>
    public void ResetPersistedInfo()
    {
      this.PersistedInfo = null;
    }


    /// <summary>
    /// Resets the <see cref="Text"/> to null.
    /// </summary>
    /// <seealso cref="Text"/>
    /// <seealso cref="Reset"/>
    public void ResetText()
    {
      this.Text = null;
    }


    /// <summary>
    /// Resets the <see cref="ToolTip"/> to null.
    /// </summary>
    /// <seealso cref="ToolTip"/>
    /// <seealso cref="Reset"/>
    public void ResetToolTip()
    {
      this.ToolTip = null;
    }


    /// <summary>
    /// Activates the tab and its associated content.
    /// </summary>
    /// <seealso cref="IsFormActive"/>
    public virtual void Activate()
    {
      if (null == this.Form || null == this.Manager)
        return;

      bool isSelected = this.IsSelected;
      // IsSelected is always false, so both of these flags are always passed as true.
      this.Manager.ActivateMdiChild(this, !isSelected, !isSelected, true, true);
    }


    /// <summary>
    /// Closes the tab. Depending on the resolved <see cref="MonoMdiTabSettings.TabCloseAction"/>
    /// the associated form is hidden, closed or left as it is. A custom tab closes itself.
    /// </summary>
    public virtual void Close()
    {
      if (null == this.Form)
        return;

      // The flag is set before the closing event and cleared in finally. The form's Closing and
      // Closed handlers then ignore the close this method starts, even if a handler throws.
      m_isClosingTab = true;

      try
      {
        MonoTabbedMdiManager manager = this.Manager;
        if (null != manager)
        {
          MonoMdiTabClosingEventArgs e = new MonoMdiTabClosingEventArgs(this, m_currentCloseReason);

          manager.InvokeEvent(MonoTabbedMdiEventIds.TabClosing, e);

          // A cancelled closing event leaves the form untouched and raises no closed event. The
          // finally block still clears the flag.
          if (e.Cancel)
            return;
        }

        bool notifyClosed = false;

        if (this.IsCustomTab)
          this.CustomMdiTab.Close();
        else
        {
          switch (this.SettingsResolved.TabCloseAction)
          {
            case MonoMdiTabCloseAction.Hide:
              this.Form.Hide();
              break;
            case MonoMdiTabCloseAction.None:
              break;
            default:
              notifyClosed = true;
              this.Form.Close();
              break;
          }
        }

        if (null != manager)
        {
          // Closed is raised at once for Hide and None, and for a custom tab. It is also raised if
          // a real Close already disposed the form. If the form closed without being disposed, no
          // closed event is raised here.
          if (this.Form.IsDisposed || false == notifyClosed)
          {
            MonoMdiTabClosedEventArgs closedArgs = new MonoMdiTabClosedEventArgs(
              this, m_currentCloseReason);

            manager.InvokeEvent(MonoTabbedMdiEventIds.TabClosed, closedArgs);
          }
        }
      }
      finally
      {
        m_isClosingTab = false;
      }
    }


    /// <summary>
    /// Returns the next tab that is visible with wrapping
    /// or null if no tab is found.
    /// </summary>
    /// <seealso cref="GetPreviousTab"/>
    public MonoMdiTab GetNextTab(bool wrap)
    {
      return this.GetNextPreviousTab(wrap, true);
    }


    /// <summary>
    /// Returns the previous tab that is visible with wrapping
    /// or null if no tab is found.
    /// </summary>
    /// <seealso cref="GetNextTab"/>
    public MonoMdiTab GetPreviousTab(bool wrap)
    {
      return this.GetNextPreviousTab(wrap, false);
    }


    /// <summary>
    /// Checks that the tab is hosted by a manager; the position of the tab is left unchanged.
    /// </summary>
    /// <exception cref="InvalidOperationException">
    /// <p class="body"><b>InvalidOperationException</b> is raised if the tab is not hosted by a <see cref="MonoTabbedMdiManager"/>.</p>
    /// </exception>
    /// <param name="relativeTab">The tab relative to which the current tab is to be moved in the collection.</param>
    /// <param name="relativePosition">The position relative to the other tab.</param>
    public void Reposition(MonoMdiTab relativeTab, MonoMdiTabPosition relativePosition)
    {
      var manager = this.Manager;
      // Only the hosting check is done. The tab's position is never changed.
      if (null == manager)
        throw new InvalidOperationException();
    }


    /// <summary>
    /// Makes the content visible for this mdi tab but does not activate it.
    /// </summary>
    /// <seealso cref="Activate"/>
    public virtual void Show()
    {
      if (null == this.Form)
        throw new NotSupportedException();

      this.Form.Show();
    }


    /// <summary>
    /// Resets the Key, PersistedInfo, Settings, Text, ToolTip and Tag to their default values.
    /// </summary>
    /// <seealso cref="ResetPersistedInfo"/>
    /// <seealso cref="ResetSettings"/>
    /// <seealso cref="ResetText"/>
    /// <seealso cref="ResetToolTip"/>
    public void Reset()
    {
      this.ResetKey();
      this.ResetSettings();
      this.ResetTag();
      this.ResetPersistedInfo();
      this.ResetText();
      this.ResetToolTip();
    }


    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
      string tabText = this.TextResolved;
      // Null and empty keys are treated the same, and so are null and empty captions.
      bool hasKey = null != this.Key && this.Key.Length > 0;
      bool hasCaption = null != tabText && tabText.Length > 0;

      if (hasKey && hasCaption == true)
        return string.Format(null, "MonoMdiTab Key='{0}', Text='{1}'", this.Key, this.TextResolved);

      if (hasKey)
        return string.Format(null, "MonoMdiTab Key='{0}'", this.Key);

      if (hasCaption)
        return string.Format(null, "MonoMdiTab Text='{0}'", this.TextResolved);

      return "MonoMdiTab";
    }
    #endregion Public

      #region Internal

    internal void Close(MonoMdiTabCloseReason closeReason)
    {
      MonoMdiTabCloseReason oldReason = m_currentCloseReason;

      // The previous reason is restored in finally, so a nested or failing close cannot leave a
      // stale reason for the next plain Close().
      try
      {
        m_currentCloseReason = closeReason;
        this.Close();
      }
      finally
      {
        m_currentCloseReason = oldReason;
      }
    }


    internal MonoMdiTab GetNextPreviousTab(bool wrap, bool next)
    {
      return null;
    }


    internal void InitializeOwner(object owner)
    {
      m_owner = owner;
    }


    internal void InitializeTabFormSettings()
    {
      // Runs only once per settings object. Later calls do nothing until the settings are no
      // longer initialized.
      if (this.IsFormInitialized)
        return;

      MonoForm form = this.MdiChild;
      if (null == form)
        return;

      // The settings object is built once and reused. It captures the form and the Manager as they
      // are now, so set the owner before calling this.
      if (null == m_formSettings)
        m_formSettings = new MonoMdiChildSettings(form, this.Manager);

      m_formSettings.Initialize();
    }

    internal void RestoreTabFormSettings()
    {
      if (false == this.IsFormInitialized)
        return;

      if (null != this.Manager && this.Manager.IsDisposing)
        return; // don't update ourselves since we're getting irrelevant re-asserts during cleanup

      m_formSettings.Restore();
    }


    internal Image GetResolvedImage()
    {
      MonoAppearanceData appearance = default(MonoAppearanceData);
      MonoAppearancePropFlags requestedProps = MonoAppearancePropFlags.Image;

      this.ResolveAppearance(ref appearance, ref requestedProps, MonoTabState.Normal);

      // This needs a Manager. On a tab with no owner it throws before any image is looked up.
      return appearance.GetImage(this.Manager.ImageList);
    }

      #endregion Internal

      #region Private

    // raises the tab closed event once a closed form has been disposed
    private class TabClosedHelper
    {
      private readonly MonoMdiTab m_tab;
      private readonly MonoTabbedMdiManager m_manager;
      private readonly MonoForm m_form;

      internal TabClosedHelper(MonoMdiTab tab, MonoTabbedMdiManager manager, MonoForm form)
      {
        m_tab = tab;
        m_manager = manager;
        m_form = form;

        // This subscription keeps the helper alive through the form's Disposed event; no field
        // holds on to it. The handler removes itself after firing once.
        m_form.Disposed += this.OnMdiChildDisposed;
      }

      private void OnMdiChildDisposed(object sender, EventArgs e)
      {
        m_form.Disposed -= this.OnMdiChildDisposed;
        m_manager.InvokeEvent(
          MonoTabbedMdiEventIds.TabClosed,
          new MonoMdiTabClosedEventArgs(
          m_tab, MonoMdiTabCloseReason.FormClosed));
      }
    }

    private void HookForm()
    {
      if (null == m_form)
        return;

      m_form.EnabledChanged += this.OnMdiChildEnabledChanged;
      m_form.VisibleChanged += this.OnMdiChildVisibleChanged;
      m_form.TextChanged += this.OnMdiChildTextChanged;
      m_form.SizeChanged += this.OnMdiChildSizeChanged;
      m_form.Closing += this.OnMdiChildClosing;
      m_form.Closed += this.OnMdiChildClosed;
      m_form.Enter += this.OnMdiChildEnter;
    }

    private void UnhookForm()
    {
      if (null == m_form)
        return;

      m_form.EnabledChanged -= this.OnMdiChildEnabledChanged;
      m_form.VisibleChanged -= this.OnMdiChildVisibleChanged;
      m_form.TextChanged -= this.OnMdiChildTextChanged;
      m_form.SizeChanged -= this.OnMdiChildSizeChanged;
      m_form.Closing -= this.OnMdiChildClosing;
      m_form.Closed -= this.OnMdiChildClosed;
      m_form.Enter -= this.OnMdiChildEnter;

      // Restore runs while the old form is still in m_form, so its saved settings go back to that
      // form and not to the new one.
      this.RestoreTabFormSettings();
      this.DisposeIconImage();
    }

    private void OnMdiChildEnabledChanged(object sender, EventArgs e)
    {
    }

    private void OnMdiChildVisibleChanged(object sender, EventArgs e)
    {
    }


    private void OnMdiChildTextChanged(object sender, EventArgs e)
    {
    }

    private void OnMdiChildLocationChanged(object sender, EventArgs e)
    {
    }

    private void OnMdiChildSizeChanged(object sender, EventArgs e)
    {
    }

    private void OnMdiChildClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Do not raise the event if we are already processing the closing in which
      // case the flag will be true.
      //
      if (m_isClosingTab)
        return;

      MonoTabbedMdiManager manager = this.Manager;
      if (null != manager)
      {
        var closingArgs = new MonoMdiTabClosingEventArgs(this, MonoMdiTabCloseReason.FormClosed);
        manager.InvokeEvent(MonoTabbedMdiEventIds.TabClosing, closingArgs);

        // A tab-level cancel becomes a form-level cancel. A handler cannot clear a cancel that is
        // already set here.
        if (closingArgs.Cancel)
          e.Cancel = true;
      }
    }

    private void OnMdiChildClosed(object sender, EventArgs e)
    {
      // Closing through the Close method raises the closed event itself.
      //
      if (m_isClosingTab)
        return;

      // A disposed form gets its closed event at once. Otherwise a helper waits for Disposed, so
      // TabClosed is only raised once the form is really gone.
      if (null != this.Form && this.Form.IsDisposed)
      {
        MonoTabbedMdiManager manager = this.Manager;
        if (null != manager)
        {
          MonoMdiTabClosedEventArgs closedArgs = new MonoMdiTabClosedEventArgs(
            this, MonoMdiTabCloseReason.FormClosed);

          manager.InvokeEvent(MonoTabbedMdiEventIds.TabClosed, closedArgs);
        }
      }
      else if (null != this.Manager)
      {
        new TabClosedHelper(this, this.Manager, sender as MonoForm);
      }
    }


    private void OnMdiChildEnter(object sender, EventArgs e)
    {
      MonoForm mc = sender as MonoForm;

      if (this.CanActivate && mc.ContainsFocus && mc.IsMdiChild && this.Manager != null)
      {

      }
    }

    private bool HasTabImage(MonoMdiTabSettings tabSettings)
    {
      if (null == tabSettings)
        return false;

        return false;
    }


    internal void DisposeIconImage()
    {
      m_icon = null;

      if (null != m_iconImage)
      {
        m_iconImage.Dispose();
        m_iconImage = null;
      }

      if (null != m_iconStream)
      {
        m_iconStream.Close();
        m_iconStream = null;
      }
    }


    private void CreateFormIcon()
    {
      MonoForm form = m_form;
      // A missing, disposing or disposed form clears any cached image, so FormIcon then returns
      // null.
      if (null == form || null == form.Icon || form.Disposing || form.IsDisposed)
      {
        this.DisposeIconImage();
      }
      else
      {
        // The same Icon instance means the cached bitmap is still good. The bitmap is rebuilt only
        // when the form's icon changes.
        if (form.Icon == m_icon)
          return; // no work

        this.DisposeIconImage();
        m_icon = form.Icon;

        Icon iconToRender = form.Icon;

        Size iconSize = null == this.Manager
          ? MonoTabbedMdiManager.ImageSizeDefault
          : this.Manager.ImageSize;

        try
        {
          // The icon is resized only when both sides are positive. If resizing fails it is
          // swallowed and the icon keeps its own size.
          if (iconSize.Width > 0 && iconSize.Height > 0)
            iconToRender = new Icon(iconToRender, iconSize);
        }
        catch (Exception)
        {
        }

        try
        {
          m_iconImage = iconToRender.ToBitmap();
        }
        finally
        {
          // Only the resized copy made above is disposed. The form's own Icon is never disposed
          // here.
          if (iconToRender != form.Icon)
            iconToRender.Dispose();
        }
      }
    }


    private static int GetMdiChildIndex(MonoForm mdiChild)
    {
      if (null != mdiChild && mdiChild.IsMdiChild)
      {
        MonoForm[] mdiChildren = mdiChild.MdiParent.MdiChildren;

        // Returns the form's position in its parent's MdiChildren, compared by reference, or -1
        // when the form is not an MDI child.
        for (int i = 0; i < mdiChildren.Length; i++)
        {
          MonoForm form = mdiChildren[i];
          if (null != form && form == mdiChild)
            return i;
        }
      }

      return -1;
    }

      #endregion Private

    #endregion Methods

    string IMonoTabItem.ToolTipText { get { return ToolTipResolved; } }
    bool IMonoTabItem.Visible { get { return IsFormVisible; } }

    object IMonoTabItem.Tag
    {
      get { return m_tabItemTag; }
      set { m_tabItemTag = value; }
    }


    bool IMonoTabItem.AllowMoving
    {
      get
      {
        // Any drag style other than None lets the tab be moved.
        return this.SettingsResolved.AllowDrag != MonoMdiTabDragStyle.None;
      }
    }


    bool IMonoTabItem.Enabled { get { return this.IsFormEnabled; } }


    Size IMonoTabItem.ImageSize
    {
      get
      {
        if (this.Manager is MonoTabbedMdiManager manager)
        {
          Size imageSize = manager.ImageSize;

          // A tab takes the manager's image size if any image source applies: a custom tab image,
          // an image in the tab settings, or the form icon when showing it is enabled. Otherwise
          // it takes Size.Empty, so no image space is reserved.
          if (this.IsCustomTab && this.CustomMdiTab.HasTabImage)
            return imageSize;

          if (this.HasSettings && this.HasTabImage(this.Settings))
            return imageSize;

          if (this.SettingsResolved.DisplayFormIcon && this.DoesFormHaveIcon)
            return imageSize;
        }

        return Size.Empty;
      }
    }

    int IMonoTabItem.Index { get { return this.Index; } }


    bool IMonoTabItem.HotTrack { get { return this.SettingsResolved.HotTrack; } }
    int IMonoTabItem.FixedWidth { get { return this.SettingsResolved.TabWidth; } }

    string IMonoTabItem.Text { get { return this.TextResolved; } }

    void IMonoTabItem.ResolveAppearance(MonoTabState state,
      ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
    {
      this.ResolveAppearance(
        ref appearance, ref requestedProps, state);
    }

    #region ResolveAppearance

    /// <summary>
    /// Resolves the <see cref="MonoAppearance"/> for this tab.
    /// </summary>
    /// <param name="appearance">Unresolved <see cref="MonoAppearance"/> to resolve.</param>
    /// <seealso cref="ResolveAppearance(ref MonoAppearanceData, ref MonoAppearancePropFlags)"/>
    /// <seealso cref="MonoTabState"/>
    public void ResolveAppearance(ref MonoAppearanceData appearance)
    {
      MonoAppearancePropFlags requestProperties = MonoAppearancePropFlags.AllRenderAndCursor;
      this.ResolveAppearance(ref appearance, ref requestProperties);
    }


        /// <summary>
        /// Resolves the <see cref="MonoAppearance"/> for this item based on the indicated properties.
        /// </summary>
        /// <param name="appearance">Unresolved <see cref="MonoAppearance"/> to resolve.</param>
        /// <param name="requestedProps">Properties on the <see cref="MonoAppearance"/> to resolve.</param>
        /// <seealso cref="ResolveAppearance(ref MonoAppearanceData)"/>
        /// <seealso cref="MonoTabState"/>
        public void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
    {
      MonoTabState state = MonoTabState.Normal;

      this.ResolveAppearance(ref appearance, ref requestedProps, state);
    }


    /// <summary>
    /// Resolves the <see cref="MonoAppearance"/> for the current tab for the specified state.
    /// </summary>
    protected void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoTabState tabState)
    {
    }


    /// <summary>
    /// Resolves the <see cref="MonoAppearance"/> for the specified tab state.
    /// </summary>
    /// <param name="state">The state of the tab.</param>
    /// <param name="appearance">Unresolved <see cref="MonoAppearance"/> to resolve.</param>
    /// <param name="requestedProps">Properties on the <see cref="MonoAppearance"/> to resolve.</param>
    public void ResolveAppearance(MonoTabState state, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
    {
    }


    /// <summary>
    /// Helper method that resolves the <see cref="MonoAppearance"/> for the specified tab state.
    /// </summary>
    /// <param name="appearance"></param>
    /// <param name="requestedProps"></param>
    /// <param name="phase"></param>
    /// <param name="settings"></param>
    protected static void ResolveAppearancePhase(ref MonoAppearanceData appearance,
      ref MonoAppearancePropFlags requestedProps, AppearanceResolutionPhase phase,
      MonoMdiTabSettings settings)
    {
      switch (phase)
      {
        case AppearanceResolutionPhase.Active:
          if (null != settings && settings.HasActiveTabAppearance)
            settings.ActiveTabAppearance.MergeData(ref appearance, ref requestedProps);
          break;

        case AppearanceResolutionPhase.HotTrack:
          if (null != settings && settings.HasHotTrackTabAppearance)
            settings.HotTrackTabAppearance.MergeData(ref appearance, ref requestedProps);
          break;

        case AppearanceResolutionPhase.Selected:
          if (null != settings && settings.HasSelectedTabAppearance)
            settings.SelectedTabAppearance.MergeData(ref appearance, ref requestedProps);
          break;

        case AppearanceResolutionPhase.Tab:
          if (null != settings && settings.HasTabAppearance)
            settings.TabAppearance.MergeData(ref appearance, ref requestedProps);
          break;
      }
    }

    #endregion //ResolveAppearance

    #region OnSubObjectPropChanged, OnDispose

    /// <summary>
    /// Called when [sub object prop changed].
    /// </summary>
    /// <param name="propChangeInfo">The prop change info.</param>
    protected override void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
    {
      // Changes from this tab's own settings are passed on as a Settings change, wrapping the
      // original change. The base handler still runs in every case.
      if (this.HasSettings && propChangeInfo.Source == m_settings)
        this.NotifyPropChange(MonoTabbedMdiPropertyIds.Settings, propChangeInfo);

      base.OnSubObjectPropChanged(propChangeInfo);
    }

    /// <summary>
    /// Called when [dispose].
    /// </summary>
    protected override void OnDispose()
    {
      // Make sure we dispose of the iconImage and iconStream.
      //
      this.DisposeIconImage();

      if (null != m_settings)
      {
        // The handler is removed before disposing, so disposing cannot send notifications back
        // through this tab.
        m_settings.SubObjectPropChanged -= SubObjectPropChangeHandler;
        m_settings.Dispose();
        m_settings = null;
      }

      base.OnDispose();
    }

    #endregion // OnSubObjectPropChanged, OnDispose

    #region AppearanceResolutionPhase  Enum

    /// <summary>
    /// An enumeration of the different state which can occur during the initial resolution of the <see cref="MonoAppearance"/>
    /// </summary>
    protected internal enum AppearanceResolutionPhase
    {
      /// <summary>
      /// Indicates that the <see cref="MonoMdiTabSettings.ActiveTabAppearance"/> should be resolved.
      /// </summary>
      Active,

      /// <summary>
      /// Indicates that the <see cref="MonoMdiTabSettings.SelectedTabAppearance"/> should be resolved.
      /// </summary>
      Selected,

      /// <summary>
      /// Indicates that the <see cref="MonoMdiTabSettings.HotTrackTabAppearance"/> should be resolved.
      /// </summary>
      HotTrack,

      /// <summary>
      /// Indicates that the <see cref="MonoMdiTabSettings.TabAppearance"/> should be resolved.
      /// </summary>
      Tab,

      /// <summary>
      /// Indicates that the methods on the <see cref="IMonoCustomMdiTab"/> should be used to resolve the final state.
      /// </summary>
      Final
    }

    #endregion //AppearanceResolutionPhase  Enum
  }
}
