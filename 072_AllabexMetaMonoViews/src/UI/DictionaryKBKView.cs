/*
 * Builds a two-tab dictionary dialog: the first tab holds a grid and the second a panel of
 * controls built from the document schema. OnLoad runs PrepareTabs, which builds the controls and
 * their linear collection, binds them and hooks the grid's row activation. Each activated grid row
 * updates m_rowPosition and moves every bindable control's binding to that row, so the panel shows
 * the selected record. GetDataRowIndex and GetControlByCode then answer from this shared state,
 * and UnsubscribeUIEvents removes the handler that PrepareTabs added.
 */
using System;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Views.Controls;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;


namespace Allabex.Meta.MonoViews.UI
{
    public partial class DictionaryKBKView : BaseDictionaryView, IDictionaryKBKView
    {
        #region Fields

        /// <summary>
        /// Controls as returned by KSControlBuilder.CreateCollection; KBKControlPanel is filled
        /// from this collection.
        /// </summary>
        protected KSControlsCollection m_controlsCollection;
        /// <summary>
        /// Built from m_controlsCollection in PrepareTabs; binding, lookup by code and validation
        /// all go through this collection.
        /// </summary>
        protected KSControlsCollection m_linearControlsCollection;

        /// <summary>
        /// Row index last taken from the grid; it stays 0 until a row with a non-negative index is
        /// activated.
        /// </summary>
        private int m_rowPosition = 0;
        #endregion

        public DictionaryKBKView()
        {
            InitializeComponent();
            Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage("get_dictionary");
        }

        #region Overrides

        protected override MonoGridControl UltraGrid
        {
            get { return ksctrlGrid.MonoGrid; }
        }

        public override KSCtrlGrid2 KSCtrlGrid
        {
            get { return ksctrlGrid; }
        }

        protected override MonoButton ButtonOK
        {
            get { return ubOK; }
        }

        protected override MonoButton ButtonCancel
        {
            get { return ubCancel; }
        }

        public override ToolbarsManager ToolbarsManager
        {
            get
            {
                return utmDictionary;
            }
        }
        

        public override MonoStatusBar StatusBar
        {
            get { return usbDictionary; }
        }

        /// <summary>
        /// PrepareTabs needs OutcomeInfo cast to DocumentEditOutcomeInfo and the grid configured,
        /// so base.OnLoad runs only after the view is set up.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            SetCaption(((DocumentOutcomeInfo) OutcomeInfo).DocumentSchema.Title);
            ConfigureGrid();
            PrepareTabs();
            SetStatusbar();
            PrepareButtons();
            base.OnLoad(e);
        }
        
        /// <summary>
        /// Enter accepts the dialog only while the grid tab (Tabs[0]) is active; on the panel tab
        /// the key goes to the base handler.
        /// </summary>
        protected override void OnKeyDown(MonoKeyEventArgs e)
        {
            if (e.KeyCode == MonoKeys.Enter && utcDictionary.Tabs[0].Active)
            {
                e.SuppressKeyPress = true;
                DialogResult = MonoDialogResult.OK;
                Close();
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        #endregion

        #region Methods

        private void PrepareTabs()
        {
            var size = new System.Drawing.Size();
            m_controlsCollection =
                KSControlBuilder.CreateCollection(this, (DocumentEditOutcomeInfo)OutcomeInfo, out size);

            var bFiltered = false;

            if (HostFrame != null && HostFrame.FrameInfo != null)
            {
                var profileKey = HostFrame.FrameInfo.Key;
                bFiltered = IsProfiled(profileKey);
            }

            KBKControlPanel.AutoScroll = true;

            KSControlBuilder.AllocateControls(KBKControlPanel, m_controlsCollection);

            m_linearControlsCollection = new KSControlsCollection();

            KSControlBuilder.CreateLinearControlCollecton(m_controlsCollection, m_linearControlsCollection);

            // With no controls the table name is left as is, since there is no schema to take it
            // from.
            if (m_controlsCollection.Count != 0)
                ((RelationalOutcome) (((DocumentEditOutcomeInfo) OutcomeInfo).Outcome))
                    .Data.Tables[0].TableName = ((IKSControl) m_controlsCollection[0]).Schema.TableName;



            // Mode 1 shows only the grid tab and mode 2 only the panel tab; any other value leaves
            // both tabs enabled.
            switch (m_viewState.KBKShowMode)
            {
                case 1:
                {
                    utcDictionary.Tabs[1].Enabled = false;
                    utcDictionary.ActiveTab = utcDictionary.Tabs[0];
                    break;
                }
                case 2:
                {
                    utcDictionary.Tabs[0].Enabled = false;
                    utcDictionary.ActiveTab = utcDictionary.Tabs[1];
                    break;
                }
            }

            // A single data row opens the panel tab, whatever the show mode chose above.
            if (((RelationalOutcome)(((DocumentEditOutcomeInfo)(OutcomeInfo)).Outcome)).Data.Tables[0].Rows.Count == 1)
            {
                utcDictionary.ActiveTab = utcDictionary.Tabs[1];
            }
            foreach (IKSControl control in m_linearControlsCollection)
                PrepareControl(control);

            // This handler must be removed in UnsubscribeUIEvents; a second call here would
            // subscribe it twice.
            UltraGrid.AfterRowActivate += UltraGrid_AfterRowActivate;
        }

        protected override void UnsubscribeUIEvents()
        {
            UltraGrid.AfterRowActivate -= UltraGrid_AfterRowActivate;
            base.UnsubscribeUIEvents();
        }

        /// <summary>
        /// If the linear collection is empty the loop never runs and m_rowPosition keeps its old
        /// value. For each bindable control the binding manager's Position is set to the row index,
        /// e.g. activating row 3 moves every bound control to record 3.
        /// </summary>
        private void UltraGrid_AfterRowActivate(object sender, EventArgs e)
        {
            foreach (MonoControl control in m_linearControlsCollection)
            {
                var owner = (MonoGridControl) sender;
                var temp = owner.ActiveRow.Index;
                // A negative index leaves at once, so m_rowPosition and all later controls keep
                // their previous position.
                if (temp < 0)
                    return;

                m_rowPosition = temp;
                if (((IKSControl) control).IsBindable)
                {
                    try
                    {
                        var binding = control.DataBindings[0];
                        binding.BindingManagerBase.Position = temp;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Every control must implement IProfileControl, because the cast below is not checked; the
        /// dictionary and toolbar hooks are only added when the control has those interfaces.
        /// </summary>
        protected virtual void PrepareControl(IKSControl control)
        {
            if (control.IsBindable)
                control.BindData();
            
            if (control is IDictionaryControl)
                ((IDictionaryControl) control).DictionaryCallEvent += DictionaryCallEventHandler;

            if (control is IToolbarControl)
                ((IToolbarControl)control).ToolClick += OnControlToolClick;

            if (((IProfileControl) control).ProfileEnabled)
                ((IProfileControl) control).LoadProfile();
        }

        /// <summary>
        /// tableName is ignored: every table gets the row last activated in the grid.
        /// </summary>
        public override int GetDataRowIndex(string tableName)
        {
            return m_rowPosition;
        }

        #endregion

        public override object GetControlByCode(string objectCode)
        {
            return m_linearControlsCollection[objectCode];
        }

        /// <summary>
        /// Validation covers the linear collection built in PrepareTabs, so it must run after
        /// OnLoad.
        /// </summary>
        public override bool PrimaryControl(out String htmlMessage)
        {
            return DocumentEditView.InvalidControl(out htmlMessage, m_linearControlsCollection);
        }

        #region filters
        public override void SetFilter()
        {
            if (UltraGrid.ActiveCell == null)
            {
                return;
            }
        } 
        #endregion
    }
}
