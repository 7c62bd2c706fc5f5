/*
 * Handles the filter panels of the report editor and its export and progress display. GetDictOtbor
 * builds a where-text from the other filters and controls, then raises GetOtbors and disables
 * Tree. BuildOtborCompleted enables Tree again and caches a copy of the loaded grid data in
 * m_dictOtbors. The cache key is the dictionary code, an optional "_all" suffix and the
 * where-text, and both methods must build it the same way. OtborChecked and RefreshSourceOtbors
 * carry the links checked in the dictionary view back into the current filter, its tree node and
 * the cached datasets.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Allabex.Meta.Views;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainModels;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Report;
using Allabex.Meta.Views.Events;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.Views.Parameters;
using Allabex.Meta.Views.ViewStates;
using Allabex.Meta.Views.Objects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.Utils;
using Allabex.Core.MonoControls.MonoControl;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Meta.Views.Control;

namespace Allabex.Meta.MonoViews.UI
{
	/// <summary>
	/// Форма редактирования отчета.
	/// </summary>
	public partial class ReportEditView : BaseDocumentEditView, IReportEditView
	{
		private void GetDictOtbor(bool fullOtbor)
		{
			// Data sources older than V1303 get a fresh host container on every load; newer ones
			// keep it, and only newer ones are cached in BuildOtborCompleted.
			if (!ComplexVersions.IsGreaterOrEqual(ComplexVersions.Get(OutcomeInfo.DataSource), ComplexVersions.V1303))
			{
				m_hostContainer.Reset();
			}

			m_hostContainer.Fog();
			m_hostContainer.Unfog();
			ReportOtborEventArgs args = null;
			m_fullOtbor = fullOtbor;
			string where = string.Empty;
			// A plain filter passes its where-text to the dictionary; a query-variant filter
			// instead lists variants through a stored procedure, with the filter's link as its
			// only parameter.
			if (m_currentOtbor is ReportOtbor)
			{
				where = GetParamsOtbor(m_currentOtbor);
				args = new ReportOtborEventArgs(m_currentOtbor.DictCode, m_hostContainer)
				{
					OutcomeInfo = (ReportOutcomeInfo)OutcomeInfo,
					DictionaryName = m_currentOtbor.Name,
					CloseCode = m_currentOtbor.CloseCode,
					Where = where,
					Otbor = m_currentOtbor.SelectedUserSquery
				};
			}
			else if (m_currentOtbor is ReportSquery)
			{
				var columns = new Dictionary<string, string> {{"CHECKED", "M"}, {"ORDERS", "Порядок"}, {"USER_NAME", "Пользователь"}, {"VAR_NAME", "Вариант настроек и отборов"}};
				var param = new SerializableStringDictionary();
				param.Add("Otbor_link", m_currentOtbor.Link);
				args = new ReportOtborEventArgs(m_currentOtbor.DictCode, m_hostContainer)
				{
					OutcomeInfo = (ReportOutcomeInfo)OutcomeInfo,
					VisibleColumns = columns,
					CloseCode = m_currentOtbor.CloseCode,
					SPName = "dbo.union_report_select_squery_variant",
					SPParams = param,
					DictionaryName = "Варианты запроса"
				};
			}

			if (args != null)
			{
				args.FullOtbor = fullOtbor;
				// For example, DictCode "CNT", a full load and where-text "a=1" give the key
				// "CNT_alla=1"; a partial load gives "CNTa=1".
				string key = string.Format("{0}{1}",(fullOtbor ? m_currentOtbor.DictCode + "_all" : m_currentOtbor.DictCode), where);
				if(m_dictOtbors != null && m_dictOtbors.ContainsKey(key))
				{
					// Slot 0 of a cache entry holds the DataSet and slot 1 the close code, so a
					// cached list is handed over instead of being loaded again.
					args.DataSource = (DataSet)m_dictOtbors[key][0];
				}

				// A nested form that is already present means the dictionary is being refreshed
				// rather than opened.
				args.IsReportRefreshMode = !(m_hostContainer.NestedForm == null);
			}

			if (GetOtbors != null)
			{
				// Tree stays disabled until BuildOtborCompleted enables it again.
				Tree.Enabled = false;
				DictCloseCode = m_currentOtbor.CloseCode;
				GetOtbors(this, args);
			}
		}

		private string GetParamsOtbor(BaseReportOtbor currentOtbor)
		{
			string selectQueryOtbor = ((ReportOtbor)currentOtbor).AddParametrs;
			if (!string.IsNullOrEmpty(selectQueryOtbor))
			{
				// Removing the spaces around =, > and < lets the placeholder patterns below match
				// however the text was written.
				selectQueryOtbor = selectQueryOtbor.Replace(" =", "=").Replace("= ", "=").Replace("> ", ">").Replace(" >", ">").Replace("< ", "<").Replace(" <", "<");
				foreach (ReportOtbor otbor in m_reportControls.Otbors())
				{
					if (otbor.IsSelectedLinks && otbor.Check)
					{
						// For an active filter, the "@code=0 OR" guard is dropped first, so only
						// the real comparison is left to receive the selected value.
						selectQueryOtbor = selectQueryOtbor.Replace("@" + otbor.Code + "=0 OR ", "").Replace("@" + otbor.Code + "=0 or ", "");
						selectQueryOtbor = selectQueryOtbor.Replace(string.Format("=@{0} ", otbor.Code), string.Format("={0} ", otbor.SelectedUserSquery));
					}
					else
					{
						// For an inactive filter, the placeholder becomes the literal 0. The guard
						// then reads "0=0", which marks the group for removal in CreateNewSquery.
						selectQueryOtbor = selectQueryOtbor.Replace("@" + otbor.Code + "=", "0=").Replace(string.Format("@{0}>", otbor.Code), "0>").Replace(string.Format("@{0}<", otbor.Code), "0<");
						selectQueryOtbor = selectQueryOtbor.Replace(string.Format("=@{0} ", otbor.Code), "=0 ");
					}
				}

				foreach (ReportCommonControl rcc in m_reportControls.CommonControls())
				{
					if(selectQueryOtbor.Contains("@" + rcc.Code))
					{
						selectQueryOtbor = selectQueryOtbor.Replace("@" + rcc.Code, GetValueForOtbor(rcc));
					}
				}

				// Neutralising the groups must come after all substitutions, because only then do
				// the "(0=0" markers exist.
				selectQueryOtbor = CreateNewSquery(selectQueryOtbor);
				if (selectQueryOtbor.IndexOf("=@cObjCode") != -1)
				{
					selectQueryOtbor = selectQueryOtbor.Replace("=@cObjCode", "=" + currentOtbor.DictCode);
				}
			}

			// An empty or missing AddParametrs yields an empty string, so callers can always
			// append the result to a cache key.
			return selectQueryOtbor ?? string.Empty;
		}

		/// <summary>
		/// Renders a control's value as a literal in the where-text, according to the control type.
		/// </summary>
		private string GetValueForOtbor(ReportCommonControl rcc)
		{
			string res;
			switch (rcc.ControlType.ToLower())
			{
				case "textbox":
				case "editbox":
				case "numberbox":
					// Apostrophes are doubled inside the quotes, so "O'Neil" becomes 'O''Neil'.
					res = string.Format("'{0}'", (rcc.Value ?? string.Empty).Replace("'", "''"));
					break;
				case "datebox":
					DateTime date;
					// A date that cannot be parsed becomes NULL; otherwise the date is formatted
					// for the configured data source type.
					res = string.Format("{0}", (DateTime.TryParse(rcc.Value, out date) ? Utilities.ToDbAwareString(date, CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType, false) : "NULL"));
					break;
				case "optiongroup":
					// Option groups yield the 1-based position of the first match in the
					// comma-separated Source. With Source "a,b,c", value "b" gives "2", and a
					// value that is not in the list gives "1".
					string[] sourceValuesOptionGroup = rcc.Source.Split(',');
					int countOptionGroup = 1;
					int countResultOptionGroup = 1;
					foreach (string s in sourceValuesOptionGroup)
					{
						if (s == rcc.Value)
						{
							countResultOptionGroup = countOptionGroup;
							break;
						}

						countOptionGroup++;
					}

					res = countResultOptionGroup.ToString();
					break;
				case "listbox":
					// Unlike the option group, there is no break here, so the last matching
					// position wins when a value repeats.
					sourceValuesOptionGroup = rcc.Source.Split(',');
					countOptionGroup = 1;
					countResultOptionGroup = 1;
					foreach (string s in sourceValuesOptionGroup)
					{
						if (s == rcc.Value)
						{
							countResultOptionGroup = countOptionGroup;
						}

						countOptionGroup++;
					}

					res = countResultOptionGroup.ToString();
					break;
				case "combobox":
				case "monthbox":
					int countComboBox = 1;
					int countResultComboBox = 1;
					// A null Source is tolerated here and gives "1".
					if(rcc.Source != null)
					{
						string[] sourceValuesComboBox = rcc.Source.Split(',');
						foreach (string s in sourceValuesComboBox)
						{
							if (s == rcc.Value)
							{
								countResultComboBox = countComboBox;
								break;
							}

							countComboBox++;
						}
					}

					res = countResultComboBox.ToString();
					break;
				case "checkbox":
					// Gives "1" only for the value "вкл." in any letter case; empty or any other
					// value gives "0".
					res = string.IsNullOrEmpty(rcc.Value) ? "0" : (rcc.Value.ToLower() == "вкл." ? "1" : "0");
					break;
				default:
					// An empty value becomes 0; anything else goes through FormatOtborLiteral.
					res = (rcc.Value == "")?"0":FormatOtborLiteral(rcc.Value);
					break;
			}

			return res;
		}

		/// <summary>
		/// Numbers that parse in the invariant culture pass through trimmed, so " 12.5" gives
		/// "12.5". Other text is quoted with apostrophes doubled, so "abc" gives "'abc'". Null
		/// stays null.
		/// </summary>
		private static string FormatOtborLiteral(string value)
		{
			if (value == null)
			{
				return null;
			}

			decimal number;
			if (decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return value.Trim();
			}

			return string.Format("'{0}'", value.Replace("'", "''"));
		}

		private string CreateNewSquery(string text)
		{
			// Whitespace is normalised once here so that "(0=0" and "where and" can be found as
			// plain substrings.
			text = text.Replace(" (", "(").Replace("\r\n", "").Replace("  ", " ");
			// The loop repeats until no "(0=0" is left. Each pass replaces one group with "(1=1)",
			// which never matches again, so the loop ends.
			for (int k = text.IndexOf("(0=0"); k > -1; k = text.IndexOf("(0=0"))
			{
				int countBrackets = 0;
				int last = text.Length;
				// Brackets are counted from the opening one. The first character after the depth
				// returns to 0 ends the span, so the matching ")" is included. A group that runs
				// to the end of the text is cut to the end.
				for (int m = k; m < text.Length; m++)
				{
					if (text[m].ToString() == "(")
					{
						countBrackets++;
					}
					else if (countBrackets == 0 && m > 0)
					{
						last = m;
						break;
					}
					else if (text[m].ToString() == ")")
					{
						countBrackets--;
					}
				}

				int first = k;
				// For example, "where (0=0 OR a=0) and b=1" becomes "where (1=1) and b=1".
				text = text.Remove(first, last - first);
				text = text.Insert(first, "(1=1)");
				text = text.Replace("  ", " ");
				text = text.Replace("where and", "where");
			}

			// Empty "and()" fragments left by the removals are dropped.
			return text.Replace("and()", "");
		}

		/// <summary>
		/// Raises OperationOtbor in SaveBase mode only when the current filter has changed, saving
		/// is requested and a handler is attached.
		/// </summary>
		public void SyncCheckedLinks(bool saveBase)
		{
			if (m_hostContainer == null)
			{                
                return;
			}

			if (m_currentOtbor != null)
			{
				if (m_currentOtbor.IsChanged)
				{
					if (OperationOtbor != null && saveBase)
					{
						OperationOtbor(this, new ReportOtborEventArgs
						{
							OutcomeInfo = (ReportOutcomeInfo)OutcomeInfo,
							ReportOtbor = m_currentOtbor,
							OperationMode = DocumentReportEnum.OperationMode.SaveBase,
							Link = m_currentOtbor.Link,
							SaveUser = m_reportControls.SaveUser
						});
					}
				}
			}
		}

		/// <summary>
		/// Updates the current tree node's image and check state and the filter's selected links.
		/// Empty links show filter_empty and clear Check; an excluding filter always ends with the
		/// filter_xor_on image.
		/// </summary>
		public void OtborChecked(string links, bool considerCheck, IEnumerable<string> change)
		{
			if (m_currentOtbor != null)
			{
				if (string.IsNullOrEmpty(links))
				{
					SetNodeImage(m_currentTreeNode, "filter_empty");
					m_currentOtbor.Check = false;
					if (considerCheck)
					{
						m_currentTreeNode.CheckedState = CheckState.Unchecked;
					}
				}
				else
				{
					SetNodeImage(m_currentTreeNode, "filter_on");
				}

				if (m_currentOtbor.Excluding)
				{
					SetNodeImage(m_currentTreeNode, "filter_xor_on");
				}

				if (m_currentOtbor.SelectedLinks != links)
				{
					if (!string.IsNullOrEmpty(links))
					{
						if (considerCheck)
						{
							m_currentTreeNode.CheckedState = CheckState.Checked;
							m_currentOtbor.Check = true;
						}
					}
				}
				
				m_currentOtbor.SelectedLinks = links;
				// DataChange holds the grid rows of the changed links, or null.
				m_currentOtbor.DataChange = GetChangeRows(change);
			}
		}

		/// <summary>
		/// Синхронизирует отборы справочника и краткую выписку.
		/// </summary>
		/// <param name="activeLink">Линк активной строки на форме.</param>
		/// <param name="checkedLinks">Отмеченные линки на форме.</param>
		/// <param name="delLinks">Линки на удаление.</param>
		/// <param name="addLinks">Линки на добавление.</param>
		public void OtborChecked(string activeLink, IEnumerable<string> checkedLinks, IEnumerable<string> delLinks, IEnumerable<string> addLinks)
		{
			// The union of unchecked and newly checked links is passed on as the set of changed
			// rows.
			IEnumerable<string> links = delLinks.Union(addLinks);
			//// delLink - линки которые были сняты.
			//// addLink - линки, которые стали отмеченны.
			List<string[]> arr = new List<string[]>();
			foreach (string link in delLinks)
			{
				arr.Add(new[] { "-1", link });
			}

			foreach (string link in addLinks)
			{
				arr.Add(new[] { "1", link });
			}

			// UpdLinks lists removals first as "-1" pairs, then additions as "1" pairs. It is
			// recorded even when the prompt group returns early below.
			m_currentOtbor.UpdLinks = arr;
			if (m_prevGroupControls == ReportElementEnum.RgPrompt)
			{
				return;
			}

			if (m_currentOtbor == null || !m_currentOtbor.Enabled)
			{
                return;
			}

            // The checked links are joined with commas into the form that SelectedLinks holds.
            OtborChecked(StringHelper.ToString(checkedLinks, ","), true, links);

			// For query variants, the "orders" column keeps the order in which variants were
			// checked. With orders 1, 3 and null, a newly checked active row gets 4, and an
			// unchecked one gets 0. Rows with null orders are skipped for the maximum but can
			// still be the active row.
			if (m_currentOtbor is ReportSquery)
			{
				var dictView = (DictionaryView)m_hostContainer.NestedForm;
			    if (dictView == null)
			    {
			        return;
			    }

			    var tables = GridUtils.GetTables(dictView.KSCtrlGrid.MonoGrid);
			    if (tables.Count <= 0)
			    {
			        return;
			    }

			    var dt = tables[0];
			    DataRow active = null;
			    var maxValueOrders = 0;
			    foreach (DataRow dr in dt.Rows)
			    {
			        if (dr[m_currentOtbor.CloseCode].ToString() == activeLink)
			        {
			            active = dr;
			        }

			        if (dr["orders"] is DBNull)
			        {
			            continue;
			        }

			        var ordId = Convert.ToInt32(dr["orders"]);
			        if (ordId > maxValueOrders)
			        {
			            maxValueOrders = ordId;
			        }
			    }

			    if (active == null)
			    {
			        return;
			    }

			    if (active[COL_CHECK].ToString() == "1")
			    {
			        active["orders"] = maxValueOrders + 1;
			    }
			    else
			    {
			        active["orders"] = 0;
			    }
            }
		}

		public void ResetHostContainer()
		{
			if (m_hostContainer != null)
			{
				m_hostContainer.Reset();
			}
		}

		/// <summary>
		/// Возвращает грид с измененными данными, в случае краткой записки.
		/// </summary>
		/// <param name="change"></param>
		/// <returns></returns>
		private DataSet GetChangeRows(IEnumerable<string> change)
		{
			var dictView = (DictionaryView)m_hostContainer.NestedForm;
			if (change != null)
			{
				if (dictView != null)
				{
					if (change.Any())
					{
						if (!string.IsNullOrEmpty(m_currentOtbor.CloseCode))
						{
							var tables = GridUtils.GetTables(dictView.KSCtrlGrid.MonoGrid);
							if (tables.Count == 0)
							{
								return null;
							}

							DataView dv = new DataView(tables[0]);
							// The links are inserted without quotes. For example, close code LINK
							// and changes 5 and 7 give the filter "LINK in (5,7)".
							dv.RowFilter = string.Format("{0} in ({1})", m_currentOtbor.CloseCode, StringHelper.ToString(change, ","));
							if (dv.Count > 0)
							{
								DataSet del = new DataSet();
								del.Tables.Add(dv.ToTable());
								return del;
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Brings both cache entries of the current filter in line with the checked links. The
		/// "_all" entry is marked through SetCheck, and the other entry is rebuilt from its checked
		/// rows.
		/// </summary>
		private void RefreshSourceOtbors(IEnumerable<string> links)
		{
			var where = string.Empty;
			if (m_currentOtbor is ReportOtbor)
			{
				where = GetParamsOtbor(m_currentOtbor);
			}

			string onlyChecked = m_currentOtbor.DictCode + "_all" + where;
			string full = m_currentOtbor.DictCode + where;
			DataSet src = null;
			string closeCode = null;
			if (m_dictOtbors.ContainsKey(full))
			{
				src = (DataSet)m_dictOtbors[full][0];
				closeCode = (string)m_dictOtbors[full][1];
			}

			if (m_dictOtbors.ContainsKey(onlyChecked))
			{
				// SetCheck marks the rows in place, using the close code taken from the partial
				// entry. A copy then serves as the source, so the filter below does not touch the
				// "_all" data.
				var ds = SetCheck(onlyChecked, links, closeCode);
				m_dictOtbors[onlyChecked][0] = ds;
				if (ds != null && ds.Tables.Count > 0)
				{
					src = ds.Copy();
				}
			}

			if (src != null && src.Tables.Count > 0)
			{
				var view = new DataView(src.Tables[0]);
				// Only rows with checked = 1 are stored under the partial key, and only when that
				// key already exists.
				view.RowFilter = "checked = 1";
				var newDs = new DataSet();
				newDs.Tables.Add(view.ToTable());
				if (m_dictOtbors.ContainsKey(full))
				{
					m_dictOtbors[full][0] = newDs;
				}
			}
		}

		/// <summary>
		/// XML export asks for a folder; every other mode asks for a single file.
		/// </summary>
		public void GetExportDir(DocumentReportEnum.PrintMode printMode)
		{
			if (printMode == DocumentReportEnum.PrintMode.Xml)
			{
				GetExportDir();
				return;
			}

			GetExportFile(printMode);
		}

		private void GetExportDir()
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			// The dialog starts in the previous export folder when one is set, otherwise at
			// MyComputer.
			if (m_exportFolder != null && !string.IsNullOrEmpty(m_exportFolder.Text))
			{
				folderBrowserDialog.SelectedPath = m_exportFolder.Text;
			}
			else
			{
				folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
			}

            folderBrowserDialog.ShowNewFolderButton = true;
			folderBrowserDialog.Description = "Выберите диреторию для выгрузки";
			if (folderBrowserDialog.ShowDialog() == MonoDialogResult.OK)
			{
				((ReportOutcomeInfo)OutcomeInfo).SelectedExportFile = folderBrowserDialog.SelectedPath;
				ExportData(this, new ReportEventArgs(OutcomeInfo) { ReportSaveViewState = new ReportSaveViewState(DocumentReportEnum.PrintMode.Xml) });
			}
		}

		/// <summary>
		/// Export proceeds only when a file name was chosen and an ExportData handler exists; the
		/// dialog result itself is not checked.
		/// </summary>
		private void GetExportFile(DocumentReportEnum.PrintMode printMode)
		{
			SaveFileDialog sfd = new SaveFileDialog { InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) };
			switch (printMode)
			{
				case DocumentReportEnum.PrintMode.CreateOrderTemplate:
					sfd.Filter = "SQL файлы | *.sql";
					sfd.DefaultExt = "sql";
					break;
				case DocumentReportEnum.PrintMode.Xml:
					break;
				default:
					sfd.Filter = "XML файлы | *.xml";
					sfd.DefaultExt = "xml";
					break;
			}

			sfd.ShowDialog();
			if (!string.IsNullOrEmpty(sfd.FileName) && ExportData != null)
			{
				((ReportOutcomeInfo)OutcomeInfo).ExportFile = sfd.FileName;
				ExportData(this, new ReportEventArgs(OutcomeInfo) { ReportSaveViewState = new ReportSaveViewState(printMode) });
			}
		}

		/// <summary>
		/// Value 0 shows the panel, 100 marks completion and 101 hides the panel. Any other value
		/// is shown with an optional status text.
		/// </summary>
		public void SetProgessValue(int value, string status)
		{
			if (m_statusBarHelper != null)
			{
				switch (value)
				{
					case 0:
						m_statusBarHelper.ShowProgressPanel();
						m_statusBarHelper.SetProgressPanelText("Идет выгрузка...");
						break;
					case 100:
						m_statusBarHelper.SetProgressPanelValue(value);
						m_statusBarHelper.SetProgressPanelText("Готово ");
						break;
					case 101:
						m_statusBarHelper.HideProgressPanel();
						break;
					default:
						m_statusBarHelper.SetProgressPanelValue(value);
						if (!string.IsNullOrEmpty(status))
						{
							m_statusBarHelper.SetProgressPanelText(status);
						}

						break;
				}
			}
			else
			{
				// On the first call the status bar is only created and shown, and the passed value
				// is not displayed.
				StatusBar.Visible = true;
				m_statusBarHelper = new MonoStatusBarManager(this);
				m_statusBarHelper.Initialize();
				m_statusBarHelper.ShowProgressPanel("Идет выгрузка...");
			}
		}

		private void VisibleButtonOtbor(bool visible)
		{
			uceButtonOtbor.Visible = visible;
			uceButtonOtborAll.Visible = visible;
			// When the buttons are visible, the comment box starts 5 pixels to the right of the
			// "all" button; otherwise it starts at the left edge.
			txtComment.Left = visible ? uceButtonOtborAll.Left + uceButtonOtborAll.Width + 5 : 0;
		}

		/// <summary>
		/// Shows the given query-variant data in a new grid on the dynamic panel, then adds the
		/// pending controls from m_listControls to m_panelControls.
		/// </summary>
		public void SelectedSqueryVariant(DataSet dt)
		{
			m_gridOtbor = new KSCtrlGrid2();
			m_gridOtbor.DataBind(dt);
			GridUtils.Configure(m_gridOtbor.MonoGrid);
			m_gridOtbor.Dock = MonoDockStyle.Fill;
			AddControlToPanel(m_gridOtbor);
			UltraPanelDynamic.AutoScroll = false;
			m_panelControls.AddRange(m_listControls.ToArray());
		}

        /// <summary>
        /// Completes a GetDictOtbor load: it takes over the dictionary grid, enables it when the
        /// filter is enabled, and enables Tree again.
        /// </summary>
        public void BuildOtborCompleted(bool noError)
        {
            if (Tree != null)
            {
                var dictView = (DictionaryView)m_hostContainer.NestedForm;
                if (dictView != null)
                {
                    m_gridOtbor = dictView.KSCtrlGrid;
                    if (m_currentOtbor != null)
                    {
                        m_gridOtbor.Enabled = m_currentOtbor.Enabled;
                    }
                }

                Tree.Enabled = true;
                if (m_currentOtbor != null)
                {
                    string where = string.Empty;
                    if (m_currentOtbor is ReportOtbor)
                    {
                        where = GetParamsOtbor(m_currentOtbor);
                    }

                    string tmp = m_currentOtbor.DictCode + "_all";
                    // The key is built as in GetDictOtbor, from m_fullOtbor and a freshly computed
                    // where-text, so the cached entry is found on the next load.
                    string key = string.Format("{0}{1}", m_fullOtbor ? tmp : m_currentOtbor.DictCode, where);
                    if (m_gridOtbor != null && m_gridOtbor.MonoGrid != null && m_gridOtbor.MonoGrid.DataSource != null && m_gridOtbor.MonoGrid.DataSource is DataView && dictView != null)
                    {
                        DataTable src = ((DataView)m_gridOtbor.MonoGrid.DataSource).Table;
                        if (src != null)
                        {
                            // Only V1303 and newer data sources are cached. An existing key is
                            // never overwritten, so the first load stays cached until
                            // RefreshSourceOtbors updates it.
                            if (ComplexVersions.IsGreaterOrEqual(ComplexVersions.Get(OutcomeInfo.DataSource), ComplexVersions.V1303) && !m_dictOtbors.ContainsKey(key))
                            {
                                if (src.DataSet != null && !m_dictOtbors.ContainsKey(key))
                                {
                                    // The DataSet is copied, so later grid edits do not change the
                                    // cache. The close code is stored in slot 1 for
                                    // RefreshSourceOtbors.
                                    m_dictOtbors.Add(key, new object[] { src.DataSet.Copy(), ((DocumentListOutcome)dictView.OutcomeInfo.Outcome).CloseCode });
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets COL_CHECK to 1 on each cached row whose close-code value is among the links, and to
        /// 0 otherwise. The cached DataSet is changed in place and returned. It comes back
        /// unchanged when the close-code column is missing, and null is returned when the key is
        /// absent.
        /// </summary>
        private DataSet SetCheck(string dict, IEnumerable<string> links, string closeCode)
        {
            if (m_dictOtbors.ContainsKey(dict))
            {
                var src = (DataSet)m_dictOtbors[dict][0];
                if (src != null && src.Tables.Count > 0 && src.Tables[0].Columns.Contains(closeCode))
                {
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        row[COL_CHECK] = links.Contains(row[closeCode].ToString()) ? 1 : 0;
                    }
                }

                return src;
            }

            return null;
        }
    }
}
