/*
 * A user control that renders HTML in a panel and, when rendering throws, switches to a read-only
 * editor showing the raw markup plus the exception message. Content arrives through the HtmlText
 * setter or OpenHtmlFile. Both call Release to reset Saved and store the source file name in
 * uteHtmlText.Tag, or null for in-memory text. SaveToFile and the link label read that Tag to
 * choose between reusing the file and writing a temporary copy. Clicked links go through
 * ProcessLink to plugin tasks, macro execution or the shell, and toolbar clicks are dispatched
 * through a static key-to-id map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainControllers.Models.MessageManager;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Plugins;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.MonoViews.Controls;
using HtmlRenderer.Entities;
using HtmlRenderer;

namespace Allabex.Core.MonoViews.Controls
{
	public class HtmlBrowser : MonoUserControl
	{
		/// <summary>
		/// Произошла попытка выполнить действие
		/// </summary>
		public event EventHandler RunTask;

		/// <summary>
		/// Container that owns the toolbar manager; Dispose disposes it when disposing is true.
		/// </summary>
		private IContainer components = null;

		private KSPanel ksPanel2;
		private KSPanel ksPanelTextEditor;
		private MonoTextEditor uteHtmlText;
		private KSPanel ksPanel4;
		private MonoTextEditor uteException;
		private MonoLinkLabel linkLabel1;
		private MonoHtmlPanel webBrowserLight;
		private ToolbarsDockArea ultraToolbarsDockArea3;
		private ToolbarsDockArea ultraToolbarsDockArea4;
		private ToolbarsDockArea ultraToolbarsDockArea2;
		private ToolbarsDockArea _HtmlBrowser_Toolbars_Dock_Area_Left;
		private ToolbarsManager ultraToolbarsManager1;
		private ToolbarsDockArea _HtmlBrowser_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _HtmlBrowser_Toolbars_Dock_Area_Bottom;
		private ToolbarsDockArea _HtmlBrowser_Toolbars_Dock_Area_Top;

		#region Constructor

		public HtmlBrowser()
		{
			InitializeComponent();
			// Only at runtime: in the designer both views stay visible. Because the rendering
			// panel starts hidden, IsFailed reports true until content is first loaded.
			if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
			{
				webBrowserLight.Visible = false;
				ksPanelTextEditor.Visible = false;

				ToolbarUtils.Configure(ultraToolbarsManager1, "Панель инструментов");
			}
		}

		#endregion Constructor

		private bool saved = false;
		/// <summary>
		/// Был-ли данный HTML-документ сохранен?
		/// </summary>
		public bool Saved
		{
			get { return saved; }
			// In the shown code only Release writes this, always setting false.
			private set { saved = value; }
		}

		public bool ShowToolbarsManager
		{
			set { ultraToolbarsManager1.Visible = value; }
		}

		private bool scrollEnabled = false;
		public bool ScrollEnabled
		{
			get { return scrollEnabled; }
			set { scrollEnabled = value; }
		}
		public bool ContextMenuEnabled
		{
			set { webBrowserLight.IsContextMenuEnabled = value; }
		}

		/// <summary>
		/// Установить цвет панели
		/// </summary>
		public Color ColorPanel
		{
			set { ksPanel2.BackColor = value; }
		}

		/// <summary>
		/// Устанавливает цвет фона контрола и панели
		/// </summary>
		public override Color BackColor
		{
			get{ return base.BackColor;}
			set 
			{ 
				base.BackColor = value;
				// ksPanel2 is null until InitializeComponent runs, so an earlier assignment
				// changes only the control's own colour.
				if (ksPanel2 != null)
				{
					ksPanel2.BackColor = value;
				}
			}
			
		}


			
		[DefaultValue("")]
		/// <summary>
		/// HTML-текст страницы
		/// </summary>
		public string HtmlText
		{
			get
			{
				// A hidden rendering panel means the last load failed, so the raw text is in the
				// fallback editor.
				if (!webBrowserLight.Visible)
				{
					return uteHtmlText.Text;
				}
				else
				{
					return webBrowserLight.Text;
				}
			}
			set
			{
				try
				{
					// A null Tag marks the content as not backed by a file, so SaveToFile and the
					// link label will write a temporary copy.
					uteHtmlText.Tag = null;

					Release();
					webBrowserLight.Text = value;
					webBrowserLight.Visible = true;
					ksPanelTextEditor.Visible = false;
				}
				catch (Exception e)
				{
					webBrowserLight.Visible = false;
					ksPanelTextEditor.Visible = true;

					// uteException is disabled by the designer, so its disabled-state colour must
					// also match the panel to avoid a grey box.
					uteException.BackColor =
						uteException.Appearance.BackColorDisabled =
						ksPanelTextEditor.BackColor;

					// The designer gives this panel a fixed location and size; Fill makes the
					// fallback view cover the whole area.
					ksPanelTextEditor.Dock = MonoDockStyle.Fill;
					uteHtmlText.Text = value;
					uteException.Text = string.Format("При отображении HTML-текста возникло исключение класса {0}: {1}", e.GetType(), e.Message);
					ErrorHelper.LogError("Ошибка при отображении HTML-текста", e);
				}
			}
		}

		/// <summary>
		/// Признак того, что отображение HTML-текста сорвалось
		/// </summary>
		public bool IsFailed
		{
			get
			{
				// Also true before any content has been set, because the constructor hides the
				// panel.
				return !webBrowserLight.Visible;
			}
		}

		private DataSource dataSource = null;
		public DataSource DataSource
		{
			get { return dataSource; }
			set { dataSource = value; }
		}

		/// <summary>
		/// Открыть HTML-документ
		/// </summary>
		/// <param name="fileName"></param>
		public void OpenHtmlFile(string fileName)
		{
			try
			{
				// Set before reading, so even when loading fails the link label can still open the
				// original file.
				uteHtmlText.Tag = fileName;

				Release();
				webBrowserLight.Text = File.ReadAllText(fileName, Encoding.Default);
				webBrowserLight.Visible = true;
				ksPanelTextEditor.Visible = false;
			}
			catch (Exception e)
			{
				webBrowserLight.Visible = false;
				ksPanelTextEditor.Visible = true;

				uteException.BackColor =
					uteException.Appearance.BackColorDisabled =
					ksPanelTextEditor.BackColor;

				ksPanelTextEditor.Dock = MonoDockStyle.Fill;
				try
				{
					// Reads the file again with code page 1251 only to show raw text; if this read
					// also fails, for example because the file is missing, the editor is left
					// empty.
					uteHtmlText.Text = File.ReadAllText(fileName, Encoding.GetEncoding(1251));
				}
				catch (Exception)
				{
					uteHtmlText.Text = string.Empty;
				}
				uteException.Text = string.Format("При отображении HTML-текста возникло исключение класса {0}: {1}", e.GetType(), e.Message);
				ErrorHelper.LogError("Ошибка при отображении HTML-текста", e);
			}
		}



		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Release();

				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void Release()
		{
			Saved = false;
		}

		#endregion Dispose

		#region OnLinkClick

		/// <summary>
		/// The renderer supplies the bare href, so no anchor parsing is needed (isOuterHtml false).
		/// </summary>
		private void OnLinkClick2(object sender, HtmlLinkClickedEventArgs e)
		{
			ProcessLink(e.Link, false);
		}

		/// <summary>
		/// Trace for "#CreateCellar(NNN;end)": the leading # is stripped, '(' is at index 12 and
		/// there is no '=', so "param='" is inserted after it and a quote before the last ')',
		/// giving "CreateCellar(param='NNN;end')" for the plugin task.
		/// </summary>
		private void ProcessLink(string link, bool isOuterHtml)
		{
			try
			{
				string ht = link;
				if (isOuterHtml)
				{
					// \G anchors the match at the start of the input; group 3 is the href value
					// between the quote characters.
					var r = new Regex("\\G(.*?)<a (.*?)href\\s*=\\s*[\"|'](.*?)[\"|']>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
					var m = r.Match(link);
					if (!m.Success)
						return;

					ht = m.Groups[3].Value.Trim();
				}

				// Turns "about:blank#cmd" into "#cmd", so it is routed like a plain fragment.
				if (ht.StartsWith("about:blank", StringComparison.OrdinalIgnoreCase))
				{
					ht = ht.Substring("about:blank".Length);
				}

				// Empty links and fragments starting with "#_" are ignored.
				if (string.IsNullOrEmpty(ht) || ht.StartsWith("#_"))
					return;

				if (ht.StartsWith("#"))
				{
					ht = ht.Remove(0, 1);

					// произошел клик просто по # без дальнейшего текста.
					// ни какие действия обрабатывать не нужно
					if (string.IsNullOrEmpty(ht))
						return;

					if (ht.Contains("("))
					{
						int i = ht.IndexOf('(');

						// в командах к движку не сест знака = , а в html-страницах прописываются только параметры
						// пример: #CreateCellar(NNN;end)
						// поэтому мы добавляем знак = к команде #CreateCellar()
						if (!ht.Contains("=") && i + 1 < ht.Length)
						{
							// Existing single quotes are escaped so they cannot end the
							// param='...' quoting added next.
							ht = ht.Replace("'", "\\'");
							ht = ht.Insert(i + 1, "param='");

							i = ht.LastIndexOf(')');
							// If the text has no ')', no closing quote is added.
							if (i > 0)
							{
								ht = ht.Insert(i, "'");
							}

							// Subscribers are notified before the command runs.
							if (RunTask != null)
								RunTask(this, new EventArgs());

							PluginHandler.ExecuteTask(this as ITaskArgumentsProvider, new BasePluginEventArgs(ht));
						}
						else
						{
							// если приписано ;close, то закрыть форму
							bool closeForm = false;
							// Example: "Refresh(a=1);close" runs the macro "Refresh(a=1)", then
							// closes the host form if it is an HtmlForm.
							if (ht.EndsWith(";close", StringComparison.OrdinalIgnoreCase))
							{
								closeForm = true;
								ht = ht.Remove(ht.Length - ";close".Length);
							}

							if (RunTask != null)
								RunTask(this, new EventArgs());

							MacroFunctionsManager2.Execute(ht, DataSource);

							if (closeForm)
							{
								HtmlForm form = this.FindForm() as HtmlForm;

								if (form != null)
								{
									form.Close();
								}
							}
						}
					}
					else
					{
						// A fragment without parentheses is passed unchanged as the task name.
						PluginHandler.ExecuteTask(this as ITaskArgumentsProvider, new BasePluginEventArgs(ht));
					}
				}
				else
				{
					// Any link that does not start with # is handed to the shell to open.
					Win32.ShowDocument(ht);
				}
			}
			catch (Exception e)
			{
				// Errors are shown and logged here, not propagated back into the renderer's event.
				ErrorHelper.ShowAndLogError("Ошибка при обработке гиперссылки", e);
			}
		}

		/// <summary>
		/// Takes an anchor's outer HTML rather than a bare href, and routes it the same way as the
		/// other overload with isOuterHtml true.
		/// </summary>
		private void ProcessLink(string link)
		{
			try
			{
				var r = new Regex("\\G(.*?)<a (.*?)href\\s*=\\s*[\"|'](.*?)[\"|']>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				var m = r.Match(link);
				if (!m.Success)
					return;

				string ht = m.Groups[3].Value.Trim();

				if (ht.StartsWith("about:blank", StringComparison.OrdinalIgnoreCase))
				{
					ht = ht.Substring("about:blank".Length);
				}

				if (string.IsNullOrEmpty(ht) || ht.StartsWith("#_"))
					return;

				if (ht.StartsWith("#"))
				{
					ht = ht.Remove(0, 1);

					// произошел клик просто по # без дальнейшего текста.
					// ни какие действия обрабатывать не нужно
					if (string.IsNullOrEmpty(ht))
						return;

					if (ht.Contains("("))
					{
						int i = ht.IndexOf('(');

						// в командах к движку не сест знака = , а в html-страницах прописываются только параметры
						// пример: #CreateCellar(NNN;end)
						// поэтому мы добавляем знак = к команде #CreateCellar()
						if (!ht.Contains("=") && i + 1 < ht.Length)
						{
							ht = ht.Replace("'", "\\'");
							ht = ht.Insert(i + 1, "param='");

							i = ht.LastIndexOf(')');
							if (i > 0)
							{
								ht = ht.Insert(i, "'");
							}

							if (RunTask != null)
								RunTask(this, new EventArgs());

							PluginHandler.ExecuteTask(this as ITaskArgumentsProvider, new BasePluginEventArgs(ht));
						}
						else
						{
							// если приписано ;close, то закрыть форму
							bool closeForm = false;
							if (ht.EndsWith(";close", StringComparison.OrdinalIgnoreCase))
							{
								closeForm = true;
								ht = ht.Remove(ht.Length - ";close".Length);
							}

							if (RunTask != null)
								RunTask(this, new EventArgs());

							MacroFunctionsManager2.Execute(ht, DataSource);

							if (closeForm)
							{
								HtmlForm form = this.FindForm() as HtmlForm;

								if (form != null)
								{
									form.Close();
								}
							}
						}
					}
					else
					{
						PluginHandler.ExecuteTask(this as ITaskArgumentsProvider, new BasePluginEventArgs(ht));
					}
				}
				else
				{
					Win32.ShowDocument(ht);
				}
			}
			catch (Exception e)
			{
				ErrorHelper.ShowAndLogError("Ошибка при обработке гиперссылки", e);
			}
		}

		#endregion OnLinkClick

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
			{
				// Toolbar images are loaded here rather than in the constructor, and only at
				// runtime.
				ultraToolbarsManager1.Toolbars[0].Tools["btnSave"].Image = ResourceProvider.ResourceProvider.LoadImage("save");
				ultraToolbarsManager1.Toolbars[0].Tools["btnPrint"].Image = ResourceProvider.ResourceProvider.LoadImage("print");
				ultraToolbarsManager1.Toolbars[0].Tools["btnExcel"].Image = ResourceProvider.ResourceProvider.LoadImage("excel");
				ultraToolbarsManager1.Toolbars[0].Tools["btnWord"].Image = ResourceProvider.ResourceProvider.LoadImage("word");

				// отправка через службу сообщений
				PopupMenuTool popupMail = (PopupMenuTool)ultraToolbarsManager1.Toolbars[0].Tools["popupMail"];
				popupMail.Image = ResourceProvider.ResourceProvider.LoadImage("message_send");
				popupMail.DropDownArrowStyle = DropDownArrowStyle.DoubleAppearance;
				ultraToolbarsManager1.Toolbars[0].Tools["btnExternalMail"].Image = ResourceProvider.ResourceProvider.LoadImage("message_send");
				// Exactly one mail entry stays visible: the popup when the message manager is
				// available, otherwise the standalone button.
				if (MessageManager.MessageManagerAvailable)
				{
					ultraToolbarsManager1.Toolbars[0].Tools["btnExternalMail"].SharedProps.Visible = false;
				}
				else
				{
					popupMail.SharedProps.Visible = false;
				}

				ToolbarUtils.Configure(ultraToolbarsManager1);
			}
		}

		#region Работа с Toolbar

		/// <summary>
		/// Built lazily on the first click and shared by all instances; two keys map to id 4 and
		/// two to id 5.
		/// </summary>
		private static Dictionary<string,int> dictKeys = null;

		private void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
		{
			string key = e.Tool.Key;
			if (key != null)
			{
				if (dictKeys == null)
				{
					dictKeys = new Dictionary<string, int>(8)
			{
				{"btnSave",0},
				{"btnPrint",1},
				{"btnExcel",2},
				{"btnWord",3},
				{"btnExternalMail",4},
				{"btnExternalMailPopup",4},
				{"popupMail",5},
				{"btnInternalMailPopup",5},
			};
				}

				int id;
				// Keys not in the map are ignored; ids 2 and 3 take no action.
				if (dictKeys.TryGetValue(key, out id))
					switch (id)
					{
						case 0: // Сохранение
							SaveText(); break;
						case 1: // Печать
							PrintText(); break;
						case 2:
							break;
						case 3:
							break;
						case 4: // отправка через почту
							SendExternalMail(); break;
						case 5: // отправка через службу сообщений
							SendInternalMail(); break;
					}
			}
		}
		#endregion Работа с Toolbar
		
		/// <summary>
		/// Отправка письма через встроенную службу сообщений
		/// </summary>
		private void SendInternalMail()
		{
			// The attachment is the original file if there is one, otherwise a freshly written
			// temporary file.
			var task = TaskProvider.Tasks["MessageManager.Create"];
			task.Execute(GetMailSubj(), GetMailBody(true), new List<string>(){ SaveToFile()} );
		}

		private void SendExternalMail()
		{
		}
		
		private string GetMailSubj()
		{
			return "Протокол";
		}
		private string GetMailBody(bool rtfFormat)
		{
			// The body combines the application name and version, database info, user info and a
			// line saying the protocol is attached.
			var sb = new StringBuilder();
			var pc = ApplicationContext.Current.ProjectClass;
			sb.AppendLine(
				string.Format(
					"Данное письмо сгенерировано программой {0} {1}.", 
					CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName, ApplicationContext.Current.ApplicationVersion))
				.AppendLine()
				.AppendLine(ProjectClass.GetDbInfo(pc))
				.AppendLine(pc.UserInfo)
				.AppendLine()
				.AppendLine("Протокол приложен к письму.");
			return sb.ToString();
		}
		private string SaveToFile()
		{
			// A file-backed document is attached as it is, without rewriting.
			if (!string.IsNullOrEmpty(uteHtmlText.Tag as string))
			{
				return uteHtmlText.Tag as string;
			}
			else
			{
				// GetTempFileName creates an empty placeholder file. ChangeExtension yields a
				// different path, so the placeholder is deleted and the content is written to the
				// .html path.
				string tmp = Path.GetTempFileName();
				string ret = Path.ChangeExtension(tmp, "html");
				File.Delete(tmp);
				File.WriteAllText(
					ret,
					(!webBrowserLight.Visible ? uteHtmlText.Text : webBrowserLight.Text),
					Encoding.GetEncoding(1251));
				return ret;
			}
		}

		public bool SaveText()
		{
			return false;
		}

		private void PrintText()
		{
		}

		private void linkLabel1_LinkClicked(object sender, MonoLinkLabelLinkClickedEventArgs e)
		{
			// Opens the loaded file in the shell's default handler via a file URI when one exists.
			string fn = uteHtmlText.Tag as string;
			if (!string.IsNullOrEmpty(fn))
			{
				Win32.ShowDocument(UriHelper.ConvertFileNameToUri(fn));
			}
			else
			{
				string tmp = Path.GetTempFileName();
				// Appends rather than replaces the extension, e.g. "x.tmp" becomes "x.tmp.html",
				// after deleting the placeholder.
				fn = tmp + ".html";
				File.Delete(tmp);
				File.WriteAllText(fn, uteHtmlText.Text, Encoding.GetEncoding(1251));
				Win32.ShowDocument(UriHelper.ConvertFileNameToUri(fn));
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Builds the layout: ksPanel2 holds the fallback editor panel, the rendering panel and the
		/// dock areas. popupMail nests three buttons, and btnExternalMail also sits directly on the
		/// toolbar.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			Toolbar ultraToolbar1 = new Toolbar("UltraToolbar1");
			ButtonTool btnSaveTool = new ButtonTool("btnSave");
			ButtonTool btnPrintTool = new ButtonTool("btnPrint");
			ButtonTool btnExcelTool = new ButtonTool("btnExcel");
			ButtonTool btnWordTool = new ButtonTool("btnWord");
			PopupMenuTool popupMailTool = new PopupMenuTool("popupMail");
			ButtonTool btnExternalMailTool = new ButtonTool("btnExternalMail");
			ButtonTool btnInternalMailPopupTool = new ButtonTool("btnInternalMailPopup");
			ButtonTool btnExternalMailPopupTool = new ButtonTool("btnExternalMailPopup");
			this.ksPanel2 = new KSPanel();
			this.ksPanelTextEditor = new KSPanel();
			this.uteHtmlText = new MonoTextEditor();
			this.ksPanel4 = new KSPanel();
			this.uteException = new MonoTextEditor();
			this.linkLabel1 = new MonoLinkLabel();
			this.webBrowserLight = new MonoHtmlPanel();
			this._HtmlBrowser_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
			this.ultraToolbarsManager1 = new ToolbarsManager(this.components);
			this._HtmlBrowser_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
			this.ultraToolbarsDockArea3 = new ToolbarsDockArea();
			this.ultraToolbarsDockArea4 = new ToolbarsDockArea();
			this._HtmlBrowser_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
			this.ultraToolbarsDockArea2 = new ToolbarsDockArea();
			this._HtmlBrowser_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
			// 
			// ksPanel2
			// 
			this.ksPanel2.AutoScroll = false;
			this.ksPanel2.Controls.Add(this.ksPanelTextEditor);
			this.ksPanel2.Controls.Add(this.webBrowserLight);
			this.ksPanel2.Controls.Add(this._HtmlBrowser_Toolbars_Dock_Area_Left);
			this.ksPanel2.Controls.Add(this._HtmlBrowser_Toolbars_Dock_Area_Right);
			this.ksPanel2.Controls.Add(this.ultraToolbarsDockArea3);
			this.ksPanel2.Controls.Add(this.ultraToolbarsDockArea4);
			this.ksPanel2.Controls.Add(this._HtmlBrowser_Toolbars_Dock_Area_Bottom);
			this.ksPanel2.Controls.Add(this.ultraToolbarsDockArea2);
			this.ksPanel2.Controls.Add(this._HtmlBrowser_Toolbars_Dock_Area_Top);
			this.ksPanel2.Dock = MonoDockStyle.Fill;
			this.ksPanel2.Location = new Point(0, 0);
			this.ksPanel2.Name = "ksPanel2";
			this.ksPanel2.Padding = new MonoPadding(7, 4, 7, 1);
			this.ksPanel2.Size = new Size(279, 331);
			this.ksPanel2.TabIndex = 26;
			// 
			// ksPanelTextEditor
			// 
			this.ksPanelTextEditor.AutoScroll = false;
			this.ksPanelTextEditor.Controls.Add(this.uteHtmlText);
			this.ksPanelTextEditor.Controls.Add(this.ksPanel4);
			this.ksPanelTextEditor.Location = new Point(13, 49);
			this.ksPanelTextEditor.Name = "ksPanelTextEditor";
			this.ksPanelTextEditor.Size = new Size(227, 266);
			this.ksPanelTextEditor.TabIndex = 2;
			// 
			// uteHtmlText
			// 
			this.uteHtmlText.BackColor = Color.White;
			this.uteHtmlText.Dock = MonoDockStyle.Fill;
			this.uteHtmlText.Location = new Point(0, 72);
			this.uteHtmlText.Multiline = true;
			this.uteHtmlText.Name = "uteHtmlText";
			this.uteHtmlText.ReadOnly = true;
			this.uteHtmlText.Size = new Size(227, 194);
			this.uteHtmlText.TabIndex = 2;
			this.uteHtmlText.Text = "uteHtmlText";
			// 
			// ksPanel4
			// 
			this.ksPanel4.AutoScroll = false;
			this.ksPanel4.Controls.Add(this.uteException);
			this.ksPanel4.Controls.Add(this.linkLabel1);
			this.ksPanel4.Dock = MonoDockStyle.Top;
			this.ksPanel4.Location = new Point(0, 0);
			this.ksPanel4.Name = "ksPanel4";
			this.ksPanel4.Size = new Size(227, 72);
			this.ksPanel4.TabIndex = 0;
			// 
			// uteException
			// 
			this.uteException.Dock = MonoDockStyle.Top;
			this.uteException.Enabled = false;
			this.uteException.Location = new Point(0, 0);
			this.uteException.Multiline = true;
			this.uteException.Name = "uteException";
			this.uteException.ReadOnly = true;
			this.uteException.Size = new Size(227, 50);
			this.uteException.TabIndex = 3;
			this.uteException.Text = "uteException";
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Location = new Point(3, 56);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new Size(204, 13);
			this.linkLabel1.TabIndex = 2;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Открыть HTML-текст в Internet Explorer";
			this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// webBrowserLight
			// 
			this.webBrowserLight.AvoidGeometryAntialias = false;
			this.webBrowserLight.BackColor = SystemColors.Window;
			this.webBrowserLight.BaseStylesheet = null;
			this.webBrowserLight.Dock = MonoDockStyle.Fill;
			this.webBrowserLight.Location = new Point(7, 31);
			this.webBrowserLight.MinimumSize = new Size(20, 20);
			this.webBrowserLight.Name = "webBrowserLight";
			this.webBrowserLight.Size = new Size(265, 299);
			this.webBrowserLight.TabIndex = 0;
			this.webBrowserLight.LinkClicked += new EventHandler<HtmlLinkClickedEventArgs>(this.OnLinkClick2);
			// 
			// _HtmlBrowser_Toolbars_Dock_Area_Left
			// 
			this._HtmlBrowser_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			this._HtmlBrowser_Toolbars_Dock_Area_Left.Name = "_HtmlBrowser_Toolbars_Dock_Area_Left";
			this._HtmlBrowser_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// ultraToolbarsManager1
			// 
			ultraToolbar1.Tools.AddRange(new ToolBase[] { btnSaveTool, btnPrintTool, btnExcelTool, btnWordTool, popupMailTool, btnExternalMailTool });
			this.ultraToolbarsManager1.Toolbars.AddRange(new Toolbar[] { ultraToolbar1 });
			btnSaveTool.SharedProps.Caption = "Сохранить в файл";
			btnPrintTool.SharedProps.Caption = "Печать";
			btnExcelTool.SharedProps.Caption = "Открыть в MS Excel";
			btnWordTool.SharedProps.Caption = "Открыть в MS Word";
			popupMailTool.SharedProps.Caption = "Отправить через встроенную службу сообщений";
			popupMailTool.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
			popupMailTool.Tools.AddRange(new ToolBase[] { btnExternalMailTool, btnInternalMailPopupTool, btnExternalMailPopupTool });
			btnExternalMailTool.SharedProps.Caption = "Отправить через службу сообщений...";
			btnInternalMailPopupTool.SharedProps.Caption = "Отправить по почте...";
			btnExternalMailPopupTool.SharedProps.Caption = "Отправить по почте";
			this.ultraToolbarsManager1.ToolClick += new ToolClickEventHandler(this.ultraToolbarsManager1_ToolClick);
			// 
			// _HtmlBrowser_Toolbars_Dock_Area_Right
			// 
			this._HtmlBrowser_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			this._HtmlBrowser_Toolbars_Dock_Area_Right.Name = "_HtmlBrowser_Toolbars_Dock_Area_Right";
			this._HtmlBrowser_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// ultraToolbarsDockArea3
			// 
			this.ultraToolbarsDockArea3.BackColor = SystemColors.Control;
			this.ultraToolbarsDockArea3.DockedPosition = DockedPosition.Left;
			this.ultraToolbarsDockArea3.ForeColor = SystemColors.ControlText;
			this.ultraToolbarsDockArea3.Location = new Point(7, 31);
			this.ultraToolbarsDockArea3.Name = "ultraToolbarsDockArea3";
			this.ultraToolbarsDockArea3.Size = new Size(0, 299);
			// 
			// ultraToolbarsDockArea4
			// 
			this.ultraToolbarsDockArea4.DockedPosition = DockedPosition.Right;
			this.ultraToolbarsDockArea4.ForeColor = SystemColors.ControlText;
			this.ultraToolbarsDockArea4.Location = new Point(272, 31);
			this.ultraToolbarsDockArea4.Name = "ultraToolbarsDockArea4";
			this.ultraToolbarsDockArea4.Size = new Size(0, 299);
			// 
			// _HtmlBrowser_Toolbars_Dock_Area_Bottom
			// 
			this._HtmlBrowser_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			this._HtmlBrowser_Toolbars_Dock_Area_Bottom.Name = "_HtmlBrowser_Toolbars_Dock_Area_Bottom";
			this._HtmlBrowser_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// ultraToolbarsDockArea2
			// 
			this.ultraToolbarsDockArea2.DockedPosition = DockedPosition.Bottom;
			this.ultraToolbarsDockArea2.Name = "ultraToolbarsDockArea2";
			this.ultraToolbarsDockArea2.Size = new Size(265, 0);
			// 
			// _HtmlBrowser_Toolbars_Dock_Area_Top
			// 
			this._HtmlBrowser_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			this._HtmlBrowser_Toolbars_Dock_Area_Top.Name = "_HtmlBrowser_Toolbars_Dock_Area_Top";
			this._HtmlBrowser_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// HtmlBrowser
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.ksPanel2);
			this.Name = "HtmlBrowser";
			this.Size = new Size(279, 331);
		}

		#endregion Component Designer generated code
	}
}
