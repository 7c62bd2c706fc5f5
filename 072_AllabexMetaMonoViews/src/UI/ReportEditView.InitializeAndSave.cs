/*
 * Builds and wires the report settings form, reacts to tree checks, variant selection and
 * renaming, and writes the panel control values back into the report model. InitializeControls
 * lays out the form according to the report code and short-form mode, hooks the tree and text
 * handlers, and creates the collections that the refresh and save code later reuse. RefreshView
 * either renames or redraws, depending on the variant view state. Save copies values out of
 * m_panelControls, looked up by control code, in a fixed order. TestMaxPeriod checks the two-date
 * period, and GetFiles returns a single matching file or asks the user through a dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using Allabex.Core.Collections;
using Allabex.Core.Common.Configuration;
using Allabex.Core.Configuration;
using Allabex.Core.Constants;
using Allabex.Core.Extensions;
using Allabex.Core.ExtTools.ExtTree;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Registries;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.DomainObjects.Report;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.Utils;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.Views.ViewStates;
using Convert = System.Convert;
using File = System.IO.File;
using MonoButton = Allabex.Core.MonoControls.MonoGtkEditors.MonoButton;
using Registry = Allabex.Core.Registries.Registry;

namespace Allabex.Meta.MonoViews.UI
{
    /// <summary>
    /// Пользовательский вид редактирования отчета.
    /// </summary>
    public partial class ReportEditView : BaseDocumentEditView, IReportEditView
    {
		private void InitializeControls()
		{
			// Only the "SQUERY_USER_UNION" report gets a status bar manager and the user icon; any
			// other report hides the status bar.
			if (m_reportControls.Code() == "SQUERY_USER_UNION")
			{
				m_statusBarHelper = new MonoStatusBarManager((IMonoStatusBar)this);
				m_statusBarHelper.Initialize();
				Icon = ResourceProvider.LoadIconFromImage("report_user_all");
			}
			else
			{
				StatusBar.BackColor = Color.Transparent;
				StatusBar.Visible = false;
				Icon = ResourceProvider.LoadIconFromImage("report_query");
			}

			 
            // The signature list panel starts collapsed; ShowReportSignList(true) expands it
            // again.
            ShowReportSignList(false);

		    // The host container fills the dynamic area and shows the loading text until content
		    // replaces it; the short-form branch below may re-dock it to Top.
		    m_hostContainer = new MonoHostContainer {Dock = MonoDockStyle.Fill, DefaultText = "Загрузка данных...", Text = "Загрузка данных...",ButtonsVisible = true };   

			m_shotForm = m_reportControls.ShortForm;

            string title;
            //Если отчет по переменной
			if(((DocumentOutcomeInfo)OutcomeInfo).ObjectCode == "SQUERY_USER_VARIANT" )
			{
                title = String.Format("{0} ({1})", m_reportControls.VariantName, m_reportControls.Title);
			    Text = title;
				lblTitle.Text = title;
			}
			else
			{
			    title = m_reportControls.Title;
                Text = title;
				lblTitle.Text = title;
			}


            // In short form, or when opened from the navigator, the variant box is hidden and the
            // tree moves up and grows by TAB. Its earlier height is kept in m_shotFormTreeHeight
            // so that a later call taking the else branch can restore it.
            if ((m_reportControls.ShortForm) || ((ReportIdentifier)OutcomeInfo.OutcomeIdentifier).FromNavigator)
			{
				m_shotFormTreeHeight = Tree.Height;
				txtVariant.Visible = false;

				Tree.Top = 2;
				Tree.Height += TAB;

				// When Otbors is not empty, the host container docks to the top at panel height
				// minus 50; a panel 400 high gives a container 350 high.
				if (m_reportControls.Otbors().Length > 0)
				{
					Size size = UltraPanelDynamic.Size;

					m_hostContainer.Dock = MonoDockStyle.Top;
					m_hostContainer.Left = 0;
                    m_hostContainer.Width = size.Width;
                    m_hostContainer.Height = size.Height - 50;
				}
			}
			else
			{
				// A nonzero stored height means an earlier call took the short-form branch, so
				// only then are the variant box and the tree geometry put back.
				if (m_shotFormTreeHeight != 0)
				{
					txtVariant.Visible = true;
					Tree.Top = txtVariant.Height + 4;
					Tree.Height = m_shotFormTreeHeight;
				}
			}

			// The title is centered only when the style background has a nonzero ARGB value.
			if (StyleManager.BackColor.ToArgb() != 0 )
			{
				lblTitle.Appearance.TextHAlign = MonoHAlign.Center;
			}

			 BackColor = StyleManager.BackColor;
			splitContainer.BackColor = Color.Transparent;
			ksUltraPanel.AutoScroll = true;
			ksUltraPanel.AutoSize = true;


			// Each handler is removed before it is added, so calling InitializeControls again does
			// not subscribe it twice.
			Tree.AfterCheck -= Tree_AfterCheck;
			Tree.AfterCheck += Tree_AfterCheck;

			Tree.BeforeCheck -= Tree_BeforeCheck;
			Tree.BeforeCheck += Tree_BeforeCheck;

			Tree.MouseClick -= Tree_MouseClick;
			Tree.MouseClick += Tree_MouseClick;

			TreeUtils.Configure(Tree, false);

			txtVariant.KeyPress -= txtVariant_KeyPress;
			txtVariant.KeyPress += txtVariant_KeyPress;

			m_currentActiveVariant = m_reportControls.GetActiveVariant();

			m_listControls = new List<MonoControl>();
			m_savingTreeNodes = new List<MonoTreeNode>();

			// The change containers are recreated here, which drops any changes tracked before.
			m_treeChanges = new OrderedDictionary<string, object>();
			m_groupChanges = new DataTable();

			txtVariant.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
			m_prevGroupControls = ReportElementEnum.Unchecked;
			m_panelControls = UltraPanelDynamic.Controls;
			
			// GetChanges is raised only when it has subscribers, and only after the change
			// collections above exist.
			if (GetChanges != null)
			{
				GetChanges.Invoke(this, new ReportEventArgs(OutcomeInfo));
			}	
			
			lblTitle.Appearance.BackColor = Color.FromArgb(248, 247, 249);
			lblTitle.Appearance.BackColor2 = this.BackColor;

			m_tooltip = new MonoToolTip();
			m_dictOtbors = new Dictionary<string, object[]>();

			// These two buttons form a pair, and CheckedButtonOtbor keeps exactly one of them
			// checked.
			uceButtonOtbor.CheckedChanged += uceButtonOtbor_CheckedChanged;
			uceButtonOtborAll.CheckedChanged += uceButtonOtborAll_CheckedChanged;

			txtComment.Dock = MonoDockStyle.Fill;
			uwTree.Focus();
		}


		void uceButtonOtborAll_CheckedChanged(object sender, EventArgs e)
		{
			CheckedButtonOtbor(true);
		}

		void uceButtonOtbor_CheckedChanged(object sender, EventArgs e)
		{
			CheckedButtonOtbor(false);
		}

		/// <summary>
		/// The source is first reloaded from SelectedLinks, a comma-separated string ("12,15"
		/// becomes ["12","15"]), and pending UpdLinks are synced. The button states are then set,
		/// and GetDictOtbor rebuilds for the chosen mode.
		/// </summary>
		private void CheckedButtonOtbor(bool fullOtborr)
		{
			if (m_currentOtbor != null && m_currentOtbor.SelectedLinks != null)
			{
				RefreshSourceOtbors(m_currentOtbor.SelectedLinks.Split(',').ToList());
			}

			if (m_currentOtbor != null && m_currentOtbor.UpdLinks != null && m_currentOtbor.UpdLinks.Count > 0)
			{
				SyncCheckedLinks(true);
			}

			// The handlers are detached while CheckState is set, so that setting it does not
			// re-enter this method.
			uceButtonOtbor.CheckedChanged -= uceButtonOtbor_CheckedChanged;
			uceButtonOtborAll.CheckedChanged -= uceButtonOtborAll_CheckedChanged;

			uceButtonOtbor.CheckState = fullOtborr ? CheckState.Unchecked : CheckState.Checked;
			uceButtonOtborAll.CheckState = fullOtborr ? CheckState.Checked : CheckState.Unchecked;

			uceButtonOtbor.CheckedChanged += uceButtonOtbor_CheckedChanged;
			uceButtonOtborAll.CheckedChanged += uceButtonOtborAll_CheckedChanged;

			GetDictOtbor(fullOtborr);
		}

		/// <summary>
		/// Asks OperationVariant subscribers to create a new variant; without a subscriber nothing
		/// happens.
		/// </summary>
		private void buttonNewVariant_Click(object sender, MonoEditorButtonEventArgs e)
		{
			if (OperationVariant != null)
			{
				ReportEventArgs args = new ReportEventArgs(OutcomeInfo)
				{
					VariantMode = DocumentReportEnum.VariantMode.Variant,
					OperationMode = DocumentReportEnum.OperationMode.Create,
					ReportIdentifier = (ReportIdentifier)OutcomeInfo.OutcomeIdentifier
				};


				OperationVariant(this, args);
			}
		}

		private void Tree_BeforeCheck(object sender, BeforeCheckEventArgs e)
		{
			MonoTreeNode node = e.TreeNode;

			// The node Tag is cast to BaseReportOtbor; a disabled entry cancels the check, so its
			// state cannot change.
			BaseReportOtbor brp = (BaseReportOtbor)node.Tag;

			if (!brp.Enabled)
			{
				e.Cancel = true;
			}
		}

		private void Tree_MouseClick(object sender, MonoMouseEventArgs e)
		{
		}

        private void Tree_AfterCheck(object sender, NodeEventArgs e)
        {
            // Copies the new check state into the Tag object and flags it as changed.
            var brp = (BaseReportOtbor)e.TreeNode.Tag;
            brp.IsChanged = true;
            brp.Check = e.TreeNode.CheckedState == CheckState.Checked;
        }

		/// <summary>
		/// An empty active variant becomes LinkVariant 0; any other value is parsed with
		/// Convert.ToInt32, which throws on non-numeric text. The request is sent through
		/// FireViewEvent as a read of a variant.
		/// </summary>
		private void buttonSelectVariant_Click(object sender, MonoEditorButtonEventArgs e)
		{
			ReportEventArgs args = new ReportEventArgs(OutcomeInfo)
			{
				LinkBaseVariant = m_reportControls.Link(),
				LinkVariant = string.IsNullOrEmpty(m_reportControls.GetActiveVariant()) ? 0 : Convert.ToInt32(m_reportControls.GetActiveVariant()),
				OperationMode = DocumentReportEnum.OperationMode.Read,
				VariantMode = DocumentReportEnum.VariantMode.Variant
			};

			ReportOutcomeInfo reportOutcomeInfo = (ReportOutcomeInfo)OutcomeInfo;

			var builder =
				new SelectingViewEventArgs
					.Builder(OutcomeInfo, DocumentReportEnum.VariantMode.Variant.ToString(), args)
					.OutcomeIdentifier(new ReportVariantIdentifier(reportOutcomeInfo.ObjectCode,
						reportOutcomeInfo.LinkReport,
						reportOutcomeInfo.VariantLink,
						DocumentReportEnum.VariantMode.Variant)
					{
						LinkBaseVariant = m_reportControls.Link(),
						IsSystem = m_reportControls.IsSystem,
						IsFilter = m_reportControls.IsFilter
					});

			FireViewEvent(builder.Build());
		}

		private void txtVariant_Leave(object sender, EventArgs e)
		{
			// если имя отчета поменялось то сохранить новое имя
			if (m_nameReport != txtVariant.Text && OperationVariant != null && !string.IsNullOrEmpty(m_reportControls.GetActiveVariant()))
			{
				ReportEventArgs args = new ReportEventArgs(OutcomeInfo)
				{
					Name = txtVariant.Text,
					LinkVariant = Convert.ToInt32(m_reportControls.GetActiveVariant()),
					OperationMode = DocumentReportEnum.OperationMode.Rename,
					VariantMode = DocumentReportEnum.VariantMode.Variant
				};

				OperationVariant(this, args);
			}
		}

		private void txtVariant_KeyPress(object sender, MonoKeyPressEventArgs e)
		{
			// Enter moves focus off the variant name and onto the tree.
			if (e.KeyChar == '\r')
			{
				if (uwTree != null)
					uwTree.Focus();
			}
		}

		/// <summary>
		/// The body is empty and base.OnKeyPress is not called.
		/// </summary>
		protected override void OnKeyPress(MonoKeyPressEventArgs e)
		{
		}

		private void SetNodeImage(MonoTreeNode node, string imageName)
		{
			// A failed image load is shown and logged instead of thrown, so the node keeps its
			// current image.
			try
			{
				Image imageWhiteSpace = ResourceProvider.LoadImage(imageName);
				node.Override.NodeAppearance.Image = imageWhiteSpace;
			}
			catch (Exception ex)
			{
				ErrorHelper.ShowAndLogError("Ошибка установки изображения для узла дерева настроек отчета", ex);
			}
		}

		private void ClearPanelControls()
		{
			UltraPanelDynamic.Enabled = true;
			UltraPanelDynamic.AutoScroll = true;

		    // Drops both the pending control list and the controls already on the panel.
		    m_listControls = new List<MonoControl>();
			m_panelControls.Clear();   
		}


		public void Rename(DocumentReportEnum.VariantMode variantMode, string name)
		{
			switch (variantMode)
			{
				case DocumentReportEnum.VariantMode.Variant:
					m_nameReport = name;
					txtVariant.Text = m_nameReport;
					break;

				case DocumentReportEnum.VariantMode.GroupAndSort:

					// The group-and-sort control always has the fixed code "groupandsort".
					const string controlCode = "groupandsort";

					if (!string.IsNullOrEmpty(controlCode))
						if (m_panelControls.ContainsKey(controlCode))
						{
							MonoControl linkContorl = m_panelControls[controlCode];
							linkContorl.Text = name;
						}

					break;

				case DocumentReportEnum.VariantMode.HierarchicalSelection:


					// The hierarchical selection control takes its text from
					// m_selectedTypeHS.SelectedName, not from the name argument.
					string controlCodeHS = m_selectedTypeHS.Code;

					if (!string.IsNullOrEmpty(controlCodeHS))
						if (m_panelControls.ContainsKey(controlCodeHS))
						{
							MonoControl linkContorl = m_panelControls[controlCodeHS];
							linkContorl.Text = m_selectedTypeHS.SelectedName;
						}

					break;
			}
		}


		public MonoEditorButton CreateButton(string name, string image, string tooltip)
		{
			// The tooltip text is kept in Tag, and visibility comes from GetAccessToolbar for this
			// button name.
			MonoEditorButton button = new MonoEditorButton(name) { Tag = tooltip };
			button.Appearance.Image = ResourceProvider.LoadImage(image);
			button.Appearance.ImageHAlign = MonoHAlign.Center;
			button.Visible = GetAccessToolbar(name);
			return button;
		}

		private void SetNote(object tag)
		{
		    if (tag == null)
				return;

			// Only a BaseControl tag updates the comment and its tooltip; any other tag leaves
			// them unchanged.
			BaseControl rco = tag as BaseControl;

			if (rco != null)
			{
				txtComment.Text = rco.Note;
				m_tooltip.SetToolTip(txtComment, txtComment.Text);
			}
		}

		protected override void OnFormClosed(MonoFormClosedEventArgs e)
		{
			base.OnFormClosed(e);

			txtVariant.KeyPress -= txtVariant_KeyPress;
			txtVariant.Leave -= txtVariant_Leave;
		}

		public override void RefreshView(IViewState viewState)
		{
			base.RefreshView(viewState);

			// The Leave handler is detached for the whole refresh, so text set here does not
			// trigger a rename request.
			txtVariant.Leave -= txtVariant_Leave;

			ReportVariantViewState state = viewState as ReportVariantViewState;

			if (state != null)
			{
				switch (state.VariantMode)
				{
					case DocumentReportEnum.VariantMode.Variant:
						if (state.OperationMode == DocumentReportEnum.OperationMode.Rename)
						{
							m_nameReport = state.Name;
							txtVariant.Text = m_nameReport;
						}
						else
						{
							// Any operation other than Rename discards the host content and
							// redraws from the current outcome.
							ResetHostContainer();
							Draw((ReportOutcome)OutcomeInfo.Outcome);
						}
						break;

					case DocumentReportEnum.VariantMode.GroupAndSort:

						const string controlCode = "groupandsort";

						if (state.OperationMode == DocumentReportEnum.OperationMode.Rename)
						{
							m_nameVariant = state.Name; 

							if (!string.IsNullOrEmpty(controlCode))
							{
								if (m_panelControls.ContainsKey(controlCode))
								{
									MonoControl linkControl = m_panelControls[controlCode];
									linkControl.Text = state.Name;
								}
							}
						}
						else
						{
							// Rebuild order matters: the list is cleared, CreateGroupAndSort fills
							// m_listControls, and then the list is added to the panel.
							m_listControls = new List<MonoControl>();
							m_panelControls.Clear();

							CreateGroupAndSort(); 
							m_panelControls.AddRange(m_listControls.ToArray());
						}

						break;

					case DocumentReportEnum.VariantMode.HierarchicalSelection:

						if (state.OperationMode == DocumentReportEnum.OperationMode.Rename)
						{
							string controlCodeHS = m_selectedTypeHS.Code;

							m_nameVariant = state.Name;

							if (!string.IsNullOrEmpty(controlCodeHS))
								if (m_panelControls.ContainsKey(controlCodeHS))
								{
									MonoControl linkContorl = m_panelControls[controlCodeHS];
									linkContorl.Text = m_selectedTypeHS.SelectedName;
								}
						}
						else
						{
							m_listControls = new List<MonoControl>();
							m_panelControls.Clear();

							// Tree.ActiveNode.Text is used directly, so an active tree node is
							// required here.
							CreateGroupHierarchicalSelection(Tree.ActiveNode.Text);
							m_panelControls.AddRange(m_listControls.ToArray());
						}
						break;
				}

			}
			else
			{
				// A view state that is not a ReportVariantViewState always leads to a full redraw.
				ResetHostContainer();
				Draw((ReportOutcome)OutcomeInfo.Outcome);
			}

			// Draw may already have attached the handler again, so it is detached first to keep a
			// single subscription.
			txtVariant.Leave -= txtVariant_Leave;
			txtVariant.Leave += txtVariant_Leave;
		}

		public override void ShowView(IViewState viewState)
		{
			base.ShowView(viewState);

			// When the outcome carries an error, the form is closed by force first and the error
			// is shown afterwards.
			if (!string.IsNullOrEmpty(((ReportOutcome)OutcomeInfo.Outcome).Error))
			{
				ForcedToClose();

				ChooseBox.Show(((ReportOutcome)OutcomeInfo.Outcome).Error,
					"Форма настроек", ChooseBoxButtons.OK, ChooseIcons.Error);
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			InitToolbar();
			// SuppressFormClosing is reset once loading ends; ForcedToClose sets it back to true.
			SuppressFormClosing = false;
		}

		/// <summary>
		/// Принудительно закрывает форму без каких либо проверок
		/// </summary>
		public void ForcedToClose()
		{
			// Установить признак того, что форма будет закрыта не через крестик
			SuppressFormClosing = true;

			// Если форма не закрыта до этого решением пользователя и не закрыта по крестику
			if (!Disposing && Visible)
			{
				Close();
			}
		}

		 
		public bool Save()
		{
			try
			{
				// Сохранение контролов
				SaveCommonControls();
				// Order: common controls, system controls, tree, then sort and group. The first
				// two catch and log their own errors; any exception that escapes the rest is shown
				// and turns into false.
				SaveSystemControls();
				SaveTree();
			    SaveSortAndGroup();
				return true;
			}
			catch (Exception ex)
			{
				ChooseBox.Show(ex.Message, "Сохранение настроек отчета",
					ChooseBoxButtons.OK, ChooseIcons.Error);

				return false;
			}
		}

		private void SaveSortAndGroup()
		{
		}

		/// <summary>
		/// Сохраняет состояние контролов.
		/// </summary>
		private void SaveCommonControls()
		{
			try
			{
				if (m_reportControls == null)
				{
					return;
				}

				foreach (ReportCommonControl rcc in m_reportControls.CommonControls())
				{
					SaveControls(rcc);
				}
			}
			catch (Exception ex)
			{
				ErrorHelper.ShowAndLogError("Ошибка при сохранении элементов управления", ex);
			}
		}


		/// <summary>
		/// Сохраняет состояние контролов.
		/// </summary>
		private void SaveSystemControls()
		{
			try
			{
				if (m_reportControls == null)
				{
					return;
				}

				foreach (ReportSystemControls rsc in m_reportControls.SystemControls())
				{
					SaveControls(rsc);
				}

			}
			catch (Exception ex)
			{
				ErrorHelper.ShowAndLogError("Ошибка при сохранении элементов управления", ex);
			}
		}

		private void SaveControls(ReportCommonControl rcc)
		{
			// When the indexer yields null for the code, only DATEBOX is handled: if m_listData
			// holds exactly two editors, the text of the one with the same name is copied.
			if (m_panelControls[rcc.Code] == null)
			{
				if (rcc.ControlType == "DATEBOX")
					if ((m_listData != null) && (m_listData.Count == 2))
						foreach (KSDateTimeEditor2 var in m_listData)
							if (var.Name == rcc.Code)
							{
								{
									rcc.Value = var.Text;
									break;
								}

							}
			}
			else
			{
				switch (rcc.ControlType)
				{
					case "CHECKBOX":
						// The checkbox is stored as the literal strings "Вкл." or "Выкл.", not as
						// a boolean.
						rcc.Value = (((MonoCheckEditor)m_panelControls[rcc.Code]).Checked)
							? "Вкл."
							: "Выкл.";
						break;
					case "OPTIONGROUP":
						MonoControl controlKsGroupBox = m_panelControls[rcc.Code];
						if (controlKsGroupBox.Controls.Count > 0)
						{
							// The option set is read from the first child of the first child of
							// the group box.
							MonoOptionSet opt1 = controlKsGroupBox.Controls[0].Controls[0] as MonoOptionSet;
							if (opt1 != null)
								if (opt1.CheckedItem != null)
									rcc.Value = opt1.CheckedItem.DisplayText;
						}
						break;
					case "COMBOBOX":
						if (((MonoComboEditor)m_panelControls[rcc.Code]).SelectedItem != null)
							rcc.Value = ((MonoComboEditor)m_panelControls[rcc.Code]).SelectedItem.ToString();
						break;
					case "DATEBOX":
						rcc.Value = m_panelControls[rcc.Code].Text; 
						break;
					case "NUMBERBOX":
						decimal n;
						// Failed parsing leaves 0. Parsing and printing both use the current
						// culture, so under a comma culture "12,5" becomes "12.5".
						decimal.TryParse(m_panelControls[rcc.Code].Text, out n);
						rcc.Value = n.ToString().Replace(",", ".");
						break;
					case "LISTBOX":
						// LISTBOX and SELBOX_CLOSE leave the stored value untouched.
						break;
					case "SELBOX_CLOSE":
						break;
					case "SELBOX_OPEN":
			        rcc.Value = m_panelControls[rcc.Code].Text;
						break;
					default:
						// Any other type copies the control text; SQUERY_EXPORT_PATH also becomes
						// the outcome's ExportFile.
						rcc.Value = m_panelControls[rcc.Code].Text;

						// обработка вывода в файл
						if (rcc.Code == "SQUERY_EXPORT_PATH")
						{
						    ((ReportOutcomeInfo) this.OutcomeInfo).ExportFile = rcc.Value;
						}

						break;
				}
			}
		}

		public void ViewAsList(DataSet ds)
		{
		}

		public void ShowReportSignList(bool show)
		{
			// Panel2 is collapsed whenever show is false.
			splitContainer1.Panel2Collapsed = !show;
		}

		public bool TestMaxPeriod()
		{
			try
			{
				if ((m_listData != null) && (m_listData.Count == 2))
				{
					// An end date earlier than the start date fails. Conversion errors in this
					// block are ignored and the check goes on.
					if ((Convert.ToDateTime(m_listData[1].Value) - Convert.ToDateTime(m_listData[0].Value)).Days < 0)
					{
						ChooseBox.Show("Начало периода не может быть больше, чем конец периода.",
							"Печать", ChooseBoxButtons.OK, ChooseIcons.Error);
						return false;
					}
				}
			}
			catch
			{
			}

			foreach (ReportSystemControls rsc in m_reportControls.SystemControls())
			{
				if (rsc.Code == "SQUERY_MAX_PERIOD")
				{
					// A SQUERY_MAX_PERIOD value of 0 turns the limit off. With a limit of 31, two
					// dates 45 days apart fail, because 45 > 31.
					int period = Allabex.Core.Calculator.Utils.ConvertToInt(rsc.Value);
					if ((period != 0) && (m_listData != null) && (m_listData.Count == 2))
					{
						try
						{
							if ((Convert.ToDateTime(m_listData[1].Value) - Convert.ToDateTime(m_listData[0].Value)).Days > period)
							{
								ChooseBox.Show(
									String.Format("Период формирования отчета превышает максимальный доступный. Администратором задан максимальный период дней равный {0}.", period),
									"Печать", ChooseBoxButtons.OK, ChooseIcons.Error);

								return false;
							}
						}
						catch
						{
							// Here a conversion failure lets the period pass.
							return true;
						}
					}
				}
			}

			return true;
		}

		public string[] GetFiles(string dir, string maskFiles, bool showIfOneFile)
		{
			// The dialog is skipped only when the folder exists, a mask is given, showIfOneFile is
			// false and exactly one file matches.
			if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir) &&
				!string.IsNullOrEmpty(maskFiles) && !showIfOneFile)
			{
				string[] files = Directory.GetFiles(dir, maskFiles);

				if (files.Length == 1)
					return files;
			}

			// A mask without "|" is doubled into description|pattern form, so "*.xml" becomes
			// "*.xml|*.xml".
			if (!string.IsNullOrEmpty(maskFiles) && !maskFiles.Contains("|")) maskFiles = String.Format("{0}|{0}", maskFiles);

			OpenFileDialog ofd = new OpenFileDialog
			{
				Filter = maskFiles,
				InitialDirectory = string.IsNullOrEmpty(dir) ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) : dir,
			};

			ofd.ShowDialog();

			string[] fileNames = ofd.FileNames;
			ofd.Dispose();

			// Returns null instead of an empty array when the user selects nothing.
			if (fileNames.Length > 0) return fileNames;

			return null;
		}
    }
}
