/*
 * Partial class of the report settings view that writes dictionary and certificate selections back
 * into the view's controls, builds tree nodes from checked dictionary rows, and builds the
 * ordering grid with its own toolbar. Results from a dictionary come in through SetNastrDictionary
 * and SetTreeElement. The certificate buttons either raise the SelectCert event or clear both
 * certificate values through SetCert. InitToolbar adds variant buttons to txtVariant only when
 * GetAccessToolbar allows them. CreateGroupAndSort binds m_gridGroupAndSort to the report's
 * GroupAndSort data, and manager_ToolClick routes that toolbar's buttons to the mark and move
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Enums;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.SplitContainer;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Report;
using Allabex.Meta.MonoViews.Controllers;
using Allabex.Meta.MonoViews.Utils;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.MonoViews.UI
{
	/// <summary>
	/// Свойства и методы окна настройки отчёта.
	/// </summary>
	public partial class ReportEditView : BaseDocumentEditView, Allabex.Meta.Views.IReportEditView
	{
		#region Общедоступные методы

		/// <summary>
		/// Выполняет заполнение полей представления.
		/// </summary>
		/// <param name="dictionaryArguments">Результат работы справочника</param>
		public void SetNastrDictionary(DictionaryArguments dictionaryArguments)
		{
			// Only the first selected record is read, so the list must hold at least one entry.
			List<Dictionary<string, object>> listSelectedRecords = dictionaryArguments.SelectedRecords;

			// The target control is looked up by the schema's TableName; a null result leaves the
			// view unchanged.
			MonoControl control = m_panelControls[dictionaryArguments.ControlSchema.TableName];
			if (control != null)
			{
				// Tooltip carries the selection mode, and both branches set the same text: the
				// first record's DictionaryOpenCode value, or an empty string when that key is
				// absent. Any other Tooltip value leaves the text as it was.
				if (dictionaryArguments.ControlSchema.Tooltip == "SELBOX_CLOSE") //одиночный выбор
				{
					control.Text = listSelectedRecords[0].ContainsKey(dictionaryArguments.DictionaryOpenCode) ?
					   listSelectedRecords[0][dictionaryArguments.DictionaryOpenCode].ToString() : string.Empty;
				}
				else if (dictionaryArguments.ControlSchema.Tooltip == "SELBOX_OPEN") //множественный выбор
				{
					control.Text = listSelectedRecords[0].ContainsKey(dictionaryArguments.DictionaryOpenCode) ?
						listSelectedRecords[0][dictionaryArguments.DictionaryOpenCode].ToString() : string.Empty;
				}
			}
		}

		/// <summary>
		/// Выполняет заполнение полей представления.
		/// </summary>
		/// <param name="dictionaryArguments">Результат работы справочника</param>
		public void SetTreeElement(DictionaryArguments dictionaryArguments)
		{
			// Without data, without a table, or without a CHECKED column in the first table, the
			// tree is left untouched.
			if (dictionaryArguments.DictionaryData == null ||
				dictionaryArguments.DictionaryData.Tables.Count == 0 ||
				!dictionaryArguments.DictionaryData.Tables[0].Columns.Contains("CHECKED"))
			{
				return;
			}

			DataTable dtSelectedData = dictionaryArguments.DictionaryData.Tables[0];

			// ControlText selects how nodes are built, and any value other than the two cases does
			// nothing.
			switch (dictionaryArguments.ControlText) //Тип дерева
			{
				case "TreeElement":
					DataRow drSelectedRow = null;

					// The row at PriorSelectedRecordIndex is passed on only if it is also among
					// SelectedRows; otherwise null goes to AddElementsSourceDS along with the
					// whole table.
					int priorSelectedIndex = dictionaryArguments.PriorSelectedRecordIndex;
					if (dtSelectedData.Rows.Count > 0)
					{
						DataRow drSelectedRow2 = dtSelectedData.Rows[priorSelectedIndex];
						List<DataRow> listSelectedRows = dictionaryArguments.SelectedRows;
						if (listSelectedRows.Contains(drSelectedRow2))
						{
							drSelectedRow = drSelectedRow2;
						}
					}

					AddElementsSourceDS(dtSelectedData, drSelectedRow);
					break;
				case "TreeElementHowLevel":
					// The filter is "CHECKED = 1". Each matching row becomes a top-level node with
					// a null parent and gets one sub node built from the same row.
					string selectRow = string.Format("{0} = 1", "CHECKED");
					DataRow[] arrSelectedRows = dtSelectedData.Select(selectRow);
					foreach (DataRow dr in arrSelectedRows)
					{
						MonoTreeNode nodeParent = CreateParentNode(null, dr);
						CreateSubNode(nodeParent, dr);
					}
					break;
			}
		}

		/// <summary>
		/// Установка сертификата
		/// </summary>
		public void SetCert(string certObj, string certCN)
		{
			// The certificate text box shows certObj, not certCN; the two common controls with the
			// matching codes receive the name and the code respectively.
			m_certCN.Text = certObj;

			foreach (ReportCommonControl control in m_reportControls.CommonControls())
			{
				switch (control.Code)
				{
					case "SQUERY_CERTIFICATE_NAME":
						control.Value = certObj;
						break;

					case "SQUERY_CERTIFICATE_CODE":
						control.Value = certCN;
						break;
				}
			}
		}

		#endregion

		//========================================================================================================

		#region Обработчики событий

		/// <summary>
		///Обработчик нажатия кнопки "Выбрать сертификат"
		/// </summary>
		private void SelectCert_Click(object sender, EventArgs e)
		{
			// The event fires only when a handler is subscribed and carries the current
			// OutcomeInfo.
			if (SelectCert != null) SelectCert(this, new ReportEventArgs(OutcomeInfo));
		}

		/// <summary>
		/// Обработчик кнопки удаления сертификата
		/// </summary>
		private void SelectCertDel_Click(object sender, EventArgs e)
		{
			// Passing two empty strings clears both the text box and the two certificate controls.
			SetCert(string.Empty, string.Empty);
		}

		/// <summary>
		/// Выбор всех записей отчёта
		/// </summary>
		public void CheckGrid(CheckingMode mode)
		{
			// Does nothing before CreateGroupAndSort has built the grid, or when the grid is
			// disabled, as it is for system reports.
			if (m_gridGroupAndSort != null && m_gridGroupAndSort.Enabled)
			{
				GridUtils.CheckGrid(m_gridGroupAndSort, mode);
			}
		}

		#endregion

		//========================================================================================================

		#region Вспомогательные методы

		/// <summary>
		/// Создание панели инструментов с кнопками.
		/// </summary>
		private void InitToolbar()
		{
			if (ToolbarsManager.Tools.Count > 0)
			{
				// Mark display is switched off when the main toolbar manager already holds tools.
				ShowMark(false);
			}

			//------------------------------
			if (GetAccessToolbar("BUTTON_VAR_OPEN_VARIANT"))
			{
				MonoEditorButton buttonSelectVariant = CreateButton(
					"BUTTON_VAR_OPEN_VARIANT", "get_dictionary", "Выбрать вариант");
				// Removing the handler before adding it prevents the same handler from being
				// attached twice to this button.
				buttonSelectVariant.Click -= buttonSelectVariant_Click;
				buttonSelectVariant.Click += buttonSelectVariant_Click;
				txtVariant.ButtonsRight.Add(buttonSelectVariant);
			}

			//------------------------------
			if (GetAccessToolbar("BUTTON_VAR_NEW_VARIANT"))
			{
				MonoEditorButton buttonNewVariant = CreateButton(
					"BUTTON_VAR_NEW_VARIANT", "new", "Создать вариант");
				buttonNewVariant.Click -= buttonNewVariant_Click;
				buttonNewVariant.Click += buttonNewVariant_Click;
				txtVariant.ButtonsRight.Add(buttonNewVariant);
			}
		}

		/// <summary>Проверяет код кнопки в шаблоне печати на доступность для текущего отчета</summary>
		private bool GetAccessToolbar(string buttonCode)
		{
			// With no access data, no table, or an empty first table, every button is allowed.
			// Otherwise a button is allowed only if a row has button equal to its code. For
			// example, a table holding only BUTTON_VAR_NEW_VARIANT hides the open-variant button
			// and shows the new-variant button.
			DataSet dsAccessToolbar = m_reportOutcome.AccessToolbar;

			// по умолчанию если инфы нет, то дизайнер отчета еще не предусмотрел,
			// что такая функция может быть и обычная кнопка будет видна на экране
			if (dsAccessToolbar != null && dsAccessToolbar.Tables.Count > 0 && dsAccessToolbar.Tables[0].Rows.Count > 0)
			{
				DataRow[] drsButton = dsAccessToolbar.Tables[0].Select(string.Format("button = '{0}'", buttonCode));
				return drsButton.Length > 0;
			}

			return true;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on an explicit Dispose, not from a
			// finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance1 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance2 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance3 = new Allabex.Core.MonoControls.MonoAppearance();
            this.ksPanel2 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.splitContainer = new Allabex.Core.MonoControls.SplitContainer.MonoSplitContainer();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.txtVariant = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.uwTree = new Allabex.Core.MonoControls.MonoWinTree.MonoTree();
            this.splitContainer1 = new Allabex.Core.MonoControls.SplitContainer.MonoSplitContainer();
            this.ksUltraPanel = new Allabex.Core.MonoControls.MonoPanel();
            this.uceButtonOtborAll = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
            this.uceButtonOtbor = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
            this.txtComment = new Allabex.Core.MonoControls.MonoLabel();
            this.lblTitle = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraStatusBar = new Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusBar();
            this.ultraToolbarsManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._ReportEditView_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._ReportEditView_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._ReportEditView_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._ReportEditView_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ultraToolTipManager = new Allabex.Core.MonoControls.MonoToolTipManager();
            // 
            // ksPanel2
            // 
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.Controls.Add(this.splitContainer);
            this.ksPanel2.Controls.Add(this.lblTitle);
            this.ksPanel2.Controls.Add(this.ultraStatusBar);
            this.ksPanel2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel2.Location = new System.Drawing.Point(0, 0);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new System.Drawing.Size(526, 545);
            this.ksPanel2.TabIndex = 5;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 30);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.ksPanel1);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.splitContainer1);
            this.splitContainer.Size = new System.Drawing.Size(526, 490);
            this.splitContainer.SplitterDistance = 350;
            this.splitContainer.TabIndex = 3;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.txtVariant);
            this.ksPanel1.Controls.Add(this.uwTree);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(350, 486);
            this.ksPanel1.TabIndex = 1;
            // 
            // txtVariant
            // 
            this.txtVariant.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right));
            this.txtVariant.Location = new System.Drawing.Point(1, 0);
            this.txtVariant.Name = "txtVariant";
            this.txtVariant.Size = new System.Drawing.Size(350, 22);
            this.txtVariant.TabIndex = 6;
            this.txtVariant.TabStop = false;
            // 
            // uwTree
            // 
            this.uwTree.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uwTree.Location = new System.Drawing.Point(1, 26);
            this.uwTree.Name = "uwTree";
            this.uwTree.Size = new System.Drawing.Size(350, 457);
            this.uwTree.TabIndex = 1;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Allabex.Core.MonoControls.MonoOrientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ksUltraPanel);
            this.splitContainer1.Panel2Collapsed = true;
            this.splitContainer1.TabIndex = 0;
            // 
            // ksUltraPanel
            // 
            this.ksUltraPanel.AutoScroll = false;
            this.ksUltraPanel.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksUltraPanel.Location = new System.Drawing.Point(0, 0);
            this.ksUltraPanel.Name = "ksUltraPanel";
            this.ksUltraPanel.Size = new System.Drawing.Size(366, 459);
            this.ksUltraPanel.TabIndex = 0;
            
            this.ksUltraPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(216)))), ((int)(((byte)(237)))));
            // 
            // uceButtonOtborAll
            // 
            monoAppearance1.TextHAlignAsString = "Center";
            this.uceButtonOtborAll.Appearance = monoAppearance1;
            this.uceButtonOtborAll.Location = new System.Drawing.Point(95, 2);
            this.uceButtonOtborAll.Name = "uceButtonOtborAll";
            this.uceButtonOtborAll.Size = new System.Drawing.Size(46, 20);
            this.uceButtonOtborAll.Style = Allabex.Core.MonoControls.MonoEditCheckStyle.ToggleButton;
            this.uceButtonOtborAll.TabIndex = 3;
            this.uceButtonOtborAll.Text = "Все";
            this.uceButtonOtborAll.UseOsThemes = Allabex.Core.MonoControls.MonoDefaultableBoolean.False;
            // 
            // uceButtonOtbor
            // 
            monoAppearance2.TextHAlignAsString = "Center";
            this.uceButtonOtbor.Appearance = monoAppearance2;
            this.uceButtonOtbor.Location = new System.Drawing.Point(3, 2);
            this.uceButtonOtbor.Name = "uceButtonOtbor";
            this.uceButtonOtbor.Size = new System.Drawing.Size(90, 20);
            this.uceButtonOtbor.Style = Allabex.Core.MonoControls.MonoEditCheckStyle.ToggleButton;
            this.uceButtonOtbor.TabIndex = 2;
            this.uceButtonOtbor.Text = "Отмеченные";
            this.uceButtonOtbor.UseOsThemes = Allabex.Core.MonoControls.MonoDefaultableBoolean.False;
            // 
            // txtComment
            // 
            this.txtComment.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.txtComment.Location = new System.Drawing.Point(147, 0);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(219, 23);
            this.txtComment.TabIndex = 0;
            // 
            // lblTitle
            // 
            monoAppearance3.BackGradientStyle = Allabex.Core.MonoControls.MonoGradientStyle.GlassAlt;
            monoAppearance3.TextHAlignAsString = "Center";
            this.lblTitle.Appearance = monoAppearance3;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Dock = Allabex.Core.MonoControls.MonoDockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.MinimumSize = new System.Drawing.Size(0, 30);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new Allabex.Core.MonoControls.MonoPadding(0);
            this.lblTitle.Size = new System.Drawing.Size(526, 30);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Отчет";
            // 
            // ultraStatusBar
            // 
            this.ultraStatusBar.Location = new System.Drawing.Point(0, 520);
            this.ultraStatusBar.Name = "ultraStatusBar";
            this.ultraStatusBar.Size = new System.Drawing.Size(526, 25);
            this.ultraStatusBar.TabIndex = 4;
            // 
            // _ReportEditView_Toolbars_Dock_Area_Left
            // 
            this._ReportEditView_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._ReportEditView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._ReportEditView_Toolbars_Dock_Area_Left.Name = "_ReportEditView_Toolbars_Dock_Area_Left";
            this._ReportEditView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 545);
            this._ReportEditView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _ReportEditView_Toolbars_Dock_Area_Right
            // 
            this._ReportEditView_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._ReportEditView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(526, 0);
            this._ReportEditView_Toolbars_Dock_Area_Right.Name = "_ReportEditView_Toolbars_Dock_Area_Right";
            this._ReportEditView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 545);
            this._ReportEditView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _ReportEditView_Toolbars_Dock_Area_Top
            // 
            this._ReportEditView_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._ReportEditView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ReportEditView_Toolbars_Dock_Area_Top.Name = "_ReportEditView_Toolbars_Dock_Area_Top";
            this._ReportEditView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(526, 0);
            this._ReportEditView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _ReportEditView_Toolbars_Dock_Area_Bottom
            // 
            this._ReportEditView_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._ReportEditView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 545);
            this._ReportEditView_Toolbars_Dock_Area_Bottom.Name = "_ReportEditView_Toolbars_Dock_Area_Bottom";
            this._ReportEditView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(526, 0);
            this._ReportEditView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // ReportEditView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(526, 545);
            this.Controls.Add(this.ksPanel2);
            this.Controls.Add(this._ReportEditView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ReportEditView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ReportEditView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._ReportEditView_Toolbars_Dock_Area_Top);
            this.Font = new System.Drawing.Font("MS Reference Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "ReportEditView";
            this.Text = "Настройка отчета";

		}
		#endregion

		/// <summary>
		/// Метод создания пустого упорядочивания.
		/// </summary>
		private void CreateGroupAndSort()
		{
            // The panel hosts the grid and is passed to AddControlToPanel with a null second
            // argument.
            KSPanel kmPanel = new KSPanel
            {
                Dock = MonoDockStyle.Fill
            };

            // The ordering grid has its own toolbar manager, whose clicks go to manager_ToolClick
            // by tool key.
            m_utmSort = new ToolbarsManager();
			Toolbar toolbarSort = new Toolbar("toolbarSort");
			m_utmSort.Toolbars.Add(toolbarSort);
			m_utmSort.ToolClick += manager_ToolClick;
			CreateToolbar(m_utmSort);

			// Группировка
			var columns = new Dictionary<string,string>
                                {		{"CHECKED", "Выбрать"},
										{"NAME", "Наименование"}};
            
            m_gridGroupAndSort = new MonoGridControl()
                                     {
                                         Dock = MonoDockStyle.Fill
                                     };
			kmPanel.Controls.Add(m_gridGroupAndSort);
			
			AddControlToPanel(kmPanel, null);

			// Copies the collected controls into m_panelControls after the panel has been added.
			m_panelControls.AddRange(m_listControls.ToArray());

            // The grid shows the first table of GroupAndSort, so that data set must contain at
            // least one table.
            m_gridGroupAndSort.DataSource = m_reportOutcome.GroupAndSort.Tables[0];
            m_gridGroupAndSort.DataBind();

            GridUtils.Configure(m_gridGroupAndSort);
			
			// The dictionary supplies captions for the CHECKED and NAME columns.
			GridUtils.SetColumnPropertiesMultiBand(m_gridGroupAndSort, false, false, columns, true);
			m_gridGroupAndSort.AllowDrop = true;


            // The check column is then made an editable checkbox with a short caption and a width
            // of 35, on top of the generic column setup.
            var colCheck = m_gridGroupAndSort.Columns[COL_CHECK];
            colCheck.Style = MonoGridColumnStyle.CheckBox;
		    colCheck.Header.Caption = "М";
		    colCheck.CellActivation = MonoActivation.AllowEdit;
			colCheck.Width = 35;

			SubscribeGroupAndSort();

			// For system reports the grid is disabled, which also makes CheckGrid a no-op.
			if (m_reportControls.IsSystem)
			{
				m_gridGroupAndSort.Enabled = false;
			}

            MonoContextMenuStrip cms = new MonoContextMenuStrip();
            m_gridGroupAndSort.ContextMenuStrip = cms;

		    // The move-up button starts disabled.
		    m_utmSort.Tools["btnUp"].SharedProps.Enabled = false;
		}


		private void manager_ToolClick(object sender, ToolClickEventArgs e)
		{
			// Move-down requires an active row that is not the last one. With 5 rows and the
			// active row at index 4, 4 < 4 fails and nothing moves.
			switch (e.Tool.Key)
			{
				case "btnMark":
					GridUtils.SelectAll(m_gridGroupAndSort);
					break;
				case "btnUnmark":
					GridUtils.GridUnSelectAll(m_gridGroupAndSort);
					break;
				case "btnUp":
					if (m_gridGroupAndSort.ActiveRow != null)
					    KmGroupUpLevel(null, null);
					break;
				case "btnDown":
					if (m_gridGroupAndSort.ActiveRow != null && m_gridGroupAndSort.ActiveRow.Index < m_gridGroupAndSort.Rows.Count() - 1)  
                        KmGroupDownLevel(null, null);
					break;
			}
		}
        
		private void KmGroupUpLevel(object sender, EventArgs e)
		{
            MonoGridRow gridRow = m_gridGroupAndSort.ActiveRow;
            // The row above the active one is the move target. An active row at index 3 targets
            // row 2.
            MonoGridRow parentGridRow = m_gridGroupAndSort.Rows[gridRow.Index - 1];
            GroupMoveItem(m_gridGroupAndSort, gridRow, parentGridRow);
		}

		private void KmGroupDownLevel(object sender, EventArgs e)
		{
            MonoGridRow gridRow = m_gridGroupAndSort.ActiveRow;
            // The row below is the target. An active row at index 3 targets row 4.
            MonoGridRow parentGridRow = m_gridGroupAndSort.Rows[gridRow.Index + 1];

            GroupMoveItem(m_gridGroupAndSort, gridRow, parentGridRow);
		}

		private void KmGropDownMostLevel(object sender, EventArgs e)
		{
            MonoGridRow gridRow = m_gridGroupAndSort.ActiveRow;

            // The last grid row is the target, so the active row is moved toward the bottom.
            MonoGridRow lastRow = m_gridGroupAndSort.Rows.Last();

            GroupMoveItem(m_gridGroupAndSort, gridRow, lastRow);
		}

		#endregion
	}
}
