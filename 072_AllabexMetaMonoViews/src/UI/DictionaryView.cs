/*
 * A dictionary selection dialog that builds on BaseDictionaryView. It lays out a grid inside a
 * panel, OK and Cancel buttons, a hidden filter note, a status bar and four toolbar dock areas,
 * and hands them to the base class through overridden properties. On load it subscribes to grid
 * row activation, builds a caption with the data source name in front, and then configures the
 * grid, the status bar and the buttons in that order. Both refresh and first show can run a named
 * task with the dictionary arguments and the view state key.
 */
namespace Allabex.Meta.MonoViews.UI
{
	using System;
	using System.Data;
	using System.Drawing;
	using Allabex.Core.Views.UI;
	using Allabex.Core.Views;
	using Allabex.Core.Views.Objects;
	using Allabex.Core.Views.ViewStates;
	using Allabex.Core.MonoControls;
	
	using Allabex.Meta.Views;
	using Allabex.Core.MonoControls.Grid;
	using Allabex.Core.MonoViews.Controls;
	using Allabex.Meta.Views.Objects;
	using Allabex.Core.ResourceProvider;
	using Allabex.Core.MonoControls.MonoGtkStatusBar;
	using Allabex.Core.Chips.Pdf.Mono;
	using Allabex.Core.Configuration;
	using Allabex.Core.DomainObjects.Nodes;
	using Allabex.Core.Tasks;
	using Allabex.Core.Tree;
	using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
	using Allabex.Core.DomainObjects.OutcomeIdentifiers;
	using Allabex.Meta.Views.ViewStates;
	using Allabex.Core.MonoControls.Shared;
	
	public class DictionaryView : BaseDictionaryView, IDictionaryView
	{
		private Allabex.Core.MonoControls.Misc.MonoButton ubCancel;
		private Allabex.Core.MonoControls.Misc.MonoButton ubOK;
		private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
		private Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusBar usbDictionary;
		private Allabex.Core.MonoControls.MonoNotifyIcon notifyIcon;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmDictionary;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DictionaryView_Toolbars_Dock_Area_Left;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DictionaryView_Toolbars_Dock_Area_Right;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DictionaryView_Toolbars_Dock_Area_Bottom;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DictionaryView_Toolbars_Dock_Area_Top;
		
		private Allabex.Core.MonoControls.MonoPanel ultraPanel1;
		private Allabex.Core.MonoViews.Controls.KSCtrlGrid2 ksctrlGrid;
		/// <summary>
		/// The base class reaches the grid only through this property. It returns the inner grid of
		/// ksctrlGrid, so it works only after InitializeComponent has created that control.
		/// </summary>
		protected override MonoGridControl UltraGrid
		{ 
			get
			{ 
				return ksctrlGrid.MonoGrid;
			}
		}
		protected override Allabex.Core.MonoControls.Misc.MonoButton ButtonOK
		{ 
			get
			{ 
				return ubOK;
			}
		}
		
		protected override Allabex.Core.MonoControls.Misc.MonoButton ButtonCancel
		{ 
			get
			{ 
				return ubCancel;
			}
		}
		private Allabex.Core.MonoControls.MonoToolTipManager ultraToolTipManager;
		
		
		private Allabex.Meta.MonoViews.KSControls.KSLabel2 filterText;
		
		public DictionaryView() : base()
		{
			// This must run first, because every overridden control property returns a field that
			// InitializeComponent creates.
			this.InitializeComponent();
			this.Icon  =  ResourceProvider.LoadIconFromImage("get_dictionary");
		}
		
		public override Allabex.Core.MonoControls.ToolBar.ToolbarsManager ToolbarsManager
		{ 
			get
			{ 
				return utmDictionary;
			}
		}
		public override Allabex.Core.MonoControls.MonoToolTipManager ToolTipManager
		{ 
			get
			{ 
				return this.ultraToolTipManager;
			}
		}
		public override MonoStatusBar StatusBar
		{ 
			get
			{ 
				return usbDictionary;
			}
		}
		public override KSCtrlGrid2 KSCtrlGrid
		{
			get
			{
				return ksctrlGrid;
			}
		}
		
		public override void Draw(IViewState viewState)
		{
			
			// The data source name goes in front of whatever Text holds at this moment. For
			// example, source "Main" and Text "Goods" give "[Main] Goods".
			if (OutcomeInfo.DataSource != null)
				this.Text = string.Format("[{0}] {1}", OutcomeInfo.DataSource.Name,  this.Text);
			base.Draw(viewState);
		}
		
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			
			// This handler is removed again in UnsubscribeUIEvents.
			UltraGrid.AfterRowActivate += UltraGrid_AfterRowActivate;
			
			// The caption uses DictionaryName when it is non-empty and otherwise the document
			// settings title. The second case needs OutcomeInfo to be a DocumentSelectOutcomeInfo.
			string text = !string.IsNullOrEmpty(m_dictionaryArguments.DictionaryName)? m_dictionaryArguments.DictionaryName: ((DocumentSelectOutcomeInfo)OutcomeInfo).DocumentSettings.Title;
			if (OutcomeInfo != null && OutcomeInfo.DataSource != null)
			{
				text = string.Format("[{0}] {1}", OutcomeInfo.DataSource.Name, text);
			}
			ShowFilterText();
			this.SetCaption(text);
			
			ConfigureGrid();

			SetStatusbar();
			
			PrepareButtons();
			
		}
		protected override void IncrementGridHeight()
		{
			// Each call makes the panel holding the grid 25 pixels taller, and the grid fills that
			// panel. The base class decides when to call it.
			this.ultraPanel1.Height += 25;
		}
		
		void ShowFilterText()
		{
			var filterOutcome = (DictionaryIdentifier)OutcomeInfo.OutcomeIdentifier;
			// The filter note is shown only for a non-empty search text and a non-read-only
			// control; otherwise it is hidden.
			if (!string.IsNullOrEmpty(filterOutcome.FilterData.SearchText) 
				&& m_dictionaryArguments.ControlStateInfo.State != ControlState.Readonly)
			{
				// The search text is placed between asterisks, so "abc" ends with "*abc*".
				filterText.Text = string.Format("Применен фильтр по значению: *{0}*", filterOutcome.FilterData.SearchText);
				filterText.Visible = true;
			}
			else
			{
				filterText.Visible = false;
			}
		}
		public override void RefreshView(IViewState viewState)
		{
			// The active row position is saved before ConfigureGrid rebuilds the rows, with -1
			// meaning no row was active. A saved index of 5 is restored only if at least 6 rows
			// remain; otherwise the grid's default row stays active.
			int activeRowIndex = UltraGrid.ActiveRow == null ? -1 : UltraGrid.ActiveRow.Index;
				
			try
			{
				ConfigureGrid();

				//при обновлении на вкладке активней первая строка. Было бы хорошо, если бы активной была строка с предыдущей вкладки.
				if (activeRowIndex >= 0 && UltraGrid.Rows.Count > activeRowIndex)
					UltraGrid.ActiveRow = UltraGrid.Rows[activeRowIndex];
			}
			finally
			{
							}
			
			
			SetStatusbar();
			ShowFilterText();

			// The show task runs only when the arguments, the view state and a task name are all
			// present. It receives the arguments and the view state key as an object array.
			if (m_dictionaryArguments != null && m_viewState != null && !string.IsNullOrEmpty(m_dictionaryArguments.OnDictionaryShowTaskName))
				TaskProvider.Tasks[m_dictionaryArguments.OnDictionaryShowTaskName].Execute(new object[]{m_dictionaryArguments, m_viewState.Key});

		
		}
		
		/// <summary>
		/// A null node disables the tool, and a missing outcome enables it. Tools with the
		/// create-value or edit access bit, or with "DELETE" or "Edit" in their code
		/// (case-sensitive match), need an active data row. For example, an edit tool is disabled
		/// while a group row is active. All other tools defer to the base class.
		/// </summary>
		public override bool IsEnabledTool(INode<INavigationItem> node)
		{
			if (node == null)
			{
				return false;
			}
			
			//отсутствует этот обработчик
			if (OutcomeInfo == null || OutcomeInfo.Outcome == null) 
				return true;
			
			if (((node.Data.Access & NavigationAction.CreateValueAction) == NavigationAction.CreateValueAction)
				|| ((node.Data.Access & NavigationAction.EditAction) == NavigationAction.EditAction)
				|| node.Data.Code.Contains("DELETE")
			    || node.Data.Code.Contains("Edit"))
			{
				if (UltraGrid.ActiveRow == null)
					return false;
			
				return UltraGrid.ActiveRow.IsDataRow;
			}
			return base.IsEnabledTool(node);
		}
		
		
		void UltraGrid_AfterRowActivate(object sender, EventArgs e)
		{
			
			// The toolbar is refreshed on every activation, before the local-dictionary checks
			// below can return early.
			UpdateToolbar();
			// если нету поля "признак локальный" или справочник не локальный - то нечего ничего не делаем
			if (!((DocumentSelectOutcomeInfo)OutcomeInfo).UseLocalDict || UltraGrid.Columns.IndexOf("CANALITIC") < 0)
			{
				return;
			}
			
			
			MonoGridRow row = ((MonoGridControl)sender).ActiveRow;
			
			if (row.IsDataRow && ToolbarsManager.Tools.IndexOf("SELECT_btnEditLocal")>=0 && ToolbarsManager.Tools.IndexOf("SELECT_btnRemoveLocal")>=0)
				if (row.Cells["CANALITIC"].Value.ToString() == "[кэшированный]")
			{
			}
			else
			{
			}
			
		}

		
		protected override void UnsubscribeUIEvents()
		{
			UltraGrid.AfterRowActivate -= UltraGrid_AfterRowActivate;
			
			base.UnsubscribeUIEvents();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			OnDictionaryShown();
		}


		protected void OnDictionaryShown()
		{
			// If exactly one row is loaded and no select form is required, the dialog closes
			// itself with OK unless the selection mode is SelectValue or
			// SelectValueAndDocCheckSelection. The show task below still runs after Close.
			if (m_rowsCount == 1 && !m_dictionaryArguments.ShowSelectForm)
			{
				if (m_dictionaryArguments.Selection != Selection.SelectValue && m_dictionaryArguments.Selection != Selection.SelectValueAndDocCheckSelection)
				{
					DialogResult = MonoDialogResult.OK;
					Close();
				}
			}
			
			if (!string.IsNullOrEmpty(m_dictionaryArguments.OnDictionaryShowTaskName))
				TaskProvider.Tasks[m_dictionaryArguments.OnDictionaryShowTaskName].Execute(new object[]{m_dictionaryArguments, m_viewState.Key});
		}

		protected override void OnBeforeToolClick()
		{
			base.OnBeforeToolClick();

			// Before any tool action, the active document link and the checked links are read from
			// the grid. They are keyed by the dictionary close code and the settings'
			// CloseCodeUnique, and stored on the outcome info for the action to use.
			if (((DocumentSelectOutcomeInfo)OutcomeInfo).DocumentSettings != null && this.OutcomeInfo is DocumentSelectOutcomeInfo && m_dictionaryArguments != null)
			{
				string linkCodeUnique = ((DocumentSelectOutcomeInfo)OutcomeInfo).DocumentSettings.CloseCodeUnique;

				((DocumentSelectOutcomeInfo)OutcomeInfo).ActiveLink = DocumentGridExtender.GetActiveDocumentLink(UltraGrid, m_dictionaryArguments.DictionaryCloseCode,linkCodeUnique);
				((DocumentSelectOutcomeInfo)OutcomeInfo).CheckedLinks = DocumentGridExtender.GetCheckedDocumentLinks(UltraGrid, m_dictionaryArguments.DictionaryCloseCode,linkCodeUnique,false);
			}
		}
		
		public override void SetFilter()
		{
		}
		
		/// <summary>
		/// The result is a position in the underlying DataTable, not in the grid. The grid index
		/// selects a DataView entry, whose Row is then located in Table.Rows. For example, if a
		/// sort puts table row 4 first in the view, grid row 0 returns 4. When no data row is
		/// active the method returns -1.
		/// </summary>
		public override int GetActiveRowIndex()
		{
			if (UltraGrid.ActiveRow == null || !UltraGrid.ActiveRow.IsDataRow)
				return -1;
			
			var rowIndex = UltraGrid.ActiveRow.Index;
			var table = ((System.Data.DataView)UltraGrid.DataSource)[rowIndex].Row;
			return table.Table.Rows.IndexOf(table);
		}
		
		public void SetStatusBarByBindData()
		{
		}

		#region IView Members
		
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// The form is 716 by 450. The status bar is 20 high and docked at the bottom, and the
		/// panel fills the rest. The buttons are anchored bottom-right, and the filter label sits
		/// under the grid panel, hidden until ShowFilterText shows it. OK and Cancel are assigned
		/// as AcceptButton and CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			Allabex.Core.MonoControls.MonoAppearance monoAppearance1 = new Allabex.Core.MonoControls.MonoAppearance();
			Allabex.Core.MonoControls.MonoAppearance monoAppearance2 = new Allabex.Core.MonoControls.MonoAppearance();
			this.ubCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.ubOK = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.filterText = new Allabex.Meta.MonoViews.KSControls.KSLabel2();
			this.ultraPanel1 = new Allabex.Core.MonoControls.MonoPanel();
			this.ksctrlGrid = new Allabex.Core.MonoViews.Controls.KSCtrlGrid2();
			this.usbDictionary = new Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusBar();
			this.ultraToolTipManager = new Allabex.Core.MonoControls.MonoToolTipManager();
			this.notifyIcon = new Allabex.Core.MonoControls.MonoNotifyIcon();
			this.utmDictionary = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager();
			this._DictionaryView_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
			this._DictionaryView_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
			this._DictionaryView_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
			this._DictionaryView_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
			this.ubCancel.Anchor = (Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right);
			this.ubCancel.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
			this.ubCancel.Location = new System.Drawing.Point(633, 399);
			this.ubCancel.Name = "ubCancel";
			this.ubCancel.Size = new System.Drawing.Size(75, 23);
			this.ubCancel.TabIndex = 3;
			this.ubCancel.Text = "Отмена";
			this.ubOK.Anchor = (Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right);
			this.ubOK.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.OK;
			this.ubOK.Location = new System.Drawing.Point(552, 399);
			this.ubOK.Name = "ubOK";
			this.ubOK.Size = new System.Drawing.Size(75, 23);
			this.ubOK.TabIndex = 2;
			this.ubOK.Text = "ОК";
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.filterText);
			this.ksPanel1.Controls.Add(this.ultraPanel1);
			this.ksPanel1.Controls.Add(this.ubCancel);
			this.ksPanel1.Controls.Add(this.ubOK);
			this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.TabIndex = 17;
			this.ksPanel1.Size = new System.Drawing.Size(716, 427);
			this.filterText.AllowEmpty = false;
			this.filterText.AltVisible = false;
			this.filterText.Anchor = (Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right);
			monoAppearance1.ForeColor = System.Drawing.Color.DarkRed;
			this.filterText.Appearance = monoAppearance1;
			this.filterText.BindingPropertyName = null;
			this.filterText.DictionaryEnabled = false;
			this.filterText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.filterText.IsBindable = false;
			this.filterText.KSControls = null;
			this.filterText.LabelControl = null;
			this.filterText.Location = new System.Drawing.Point(8, 404);
			this.filterText.Name = "filterText";
			this.filterText.OutcomeInfo = null;
			this.filterText.ProfileEnabled = false;
			this.filterText.ProfileKey = null;
			this.filterText.ReadOnly = false;
			this.filterText.Schema = null;
			this.filterText.Size = new System.Drawing.Size(506, 14);
			this.filterText.TabIndex = 5;
			this.filterText.Text = "Применен фильтр по значению: *TEXT*";
			this.filterText.Visible = false;
			this.filterText.WrapText = false;
			this.ultraPanel1.Anchor = (Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right);
			this.ultraPanel1.Name = "ultraPanel1";
			this.ultraPanel1.TabIndex = 4;
			this.ultraPanel1.Controls.Add(this.ksctrlGrid);
			this.ultraPanel1.Location = new System.Drawing.Point(8, 8);
			this.ultraPanel1.Size = new System.Drawing.Size(700, 385);
			this.ksctrlGrid.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
			this.ksctrlGrid.EnabledGroup = false;
			this.ksctrlGrid.Location = new System.Drawing.Point(0, 0);
			this.ksctrlGrid.Name = "ksctrlGrid";
			this.ksctrlGrid.ProfileEnabled = true;
			this.ksctrlGrid.ProfileKey = null;
			this.ksctrlGrid.TabIndex = 6;
			this.usbDictionary.Location = new System.Drawing.Point(0, 427);
			this.usbDictionary.Dock = Allabex.Core.MonoControls.MonoDockStyle.Bottom;
			this.usbDictionary.Name = "usbDictionary";
			this.usbDictionary.Height = 20;
			this.usbDictionary.TabIndex = 16;
			this.usbDictionary.Text = "usbDictionary";
			this.usbDictionary.UseOsThemes = Allabex.Core.MonoControls.MonoDefaultableBoolean.True;
			this._DictionaryView_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
			this._DictionaryView_Toolbars_Dock_Area_Left.Name = "_DictionaryView_Toolbars_Dock_Area_Left";
			this._DictionaryView_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmDictionary;
			this._DictionaryView_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
			this._DictionaryView_Toolbars_Dock_Area_Right.Name = "_DictionaryView_Toolbars_Dock_Area_Right";
			this._DictionaryView_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmDictionary;
			this._DictionaryView_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
			this._DictionaryView_Toolbars_Dock_Area_Top.Name = "_DictionaryView_Toolbars_Dock_Area_Top";
			this._DictionaryView_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmDictionary;
			this._DictionaryView_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
			this._DictionaryView_Toolbars_Dock_Area_Bottom.Name = "_DictionaryView_Toolbars_Dock_Area_Bottom";
			this._DictionaryView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmDictionary;
			this.AcceptButton = this.ubOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
			this.CancelButton = this.ubCancel;
			this.Size = new System.Drawing.Size(716, 450);
			this.Controls.Add(this.usbDictionary);
			this.Controls.Add(this.ksPanel1);
			this.Controls.Add(this._DictionaryView_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._DictionaryView_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._DictionaryView_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this._DictionaryView_Toolbars_Dock_Area_Top);
			this.StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.CenterScreen;
			this.MinimizeBox = false;
			this.Name = "DictionaryView";
			this.Text = "DictionaryView";
		}
		
		
		#endregion
	}
}
