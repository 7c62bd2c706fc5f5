/*
 * A dialog that first checks, in the background, that the given user in the given database has a
 * movable profile, then lists other users whose profile can be copied. When a row is
 * double-clicked or OK is pressed, a second background operation copies the chosen user's profile
 * onto this user. Both operations reuse m_bgHandler and disable the child controls while they run.
 * They store the controls to skip in m_skipControls, which the completion and failure callbacks
 * pass back when re-enabling.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
	public class FormProfileCopy : Form
	{
		public FormProfileCopy(string databaseName, string userName)
		{
			InitializeComponent();

			m_databaseName = databaseName;
			m_userName = userName;
		}

		private void FormProfileCopy_Load(object sender, EventArgs e)
		{
			// The handler is given the worker plus completion and failure callbacks. The worker
			// runs off the UI thread, and its result is read later from m_bgHandler.Result.
			m_bgHandler = MTManager.GetBGHandler(
				BGHandlerTypes.ExtendedDualMode,
				this,
				107,
				new BackgroundHelper(
					CheckingMoveProfile),
				CheckingMoveProfileCompleted,
				CheckingMoveProfileFailed);

			// With no handler, the controls stay enabled and the grid stays empty.
			if (m_bgHandler == null)
				return;

			// The array returned here is kept so the callbacks can restore the controls it names.
			m_skipControls = Utils.SetChildsEnabled(this, false, null);
			// Запуск операции
			m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет получение данных...");
		}

		// Данные перемещаемого профилья
		private bool CheckingMoveProfile(
			IBackgroundHandler bghandler, out object result, params object[] arguments)
		{
			// Проверка профиля
			bool isProfileMove = DBServerOperationsController.ProfileCheckMove(m_databaseName, m_userName);

			// Throwing UserMessageException lets the failure callback show this exact text to the
			// user instead of the generic error.
			if (!isProfileMove)
				throw new UserMessageException("У пользователя отсутствует перемещаемый профиль.");

			DataSet dataSet = DBServerOperationsController.ProfileGetUsersToCopyProfiles(m_databaseName, m_userName);

			// A null set, a set with no tables, or a first table with zero rows is rejected, so
			// the completion callback normally receives at least one row.
			if (dataSet == null || dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
				throw new UserMessageException("Нет других пользователей с перемещаемым профилем.");

			result = dataSet;

			return true;
		}

		private void CheckingMoveProfileCompleted(object sender, CompleteState state)
		{
			Utils.SetChildsEnabled(this, true, m_skipControls);

			// This is the DataSet the check assigned to result.
			DataSet dataSet = (DataSet)m_bgHandler.Result;

			if (dataSet.Tables[0].Rows.Count == 0)
			{
				ChooseBox.Show("У пользователя отсутствует перемещаемый профиль.",
					"Внимание", ChooseBoxButtons.OK, ChooseIcons.Exclamation);

				Close();
				return;
			}

			ugDictionary.DisplayLayout.GroupByBox.Hidden = true;

			ugDictionary.DataSource = dataSet;

			// Columns 0 and 1 are expected to be the name and the description. Column 0's text is
			// what gets sent as the source user.
			ugDictionary.DisplayLayout.Bands[0].Columns[0].Width = 150;
			ugDictionary.DisplayLayout.Bands[0].Columns[0].Header.Caption = "Имя";
			ugDictionary.DisplayLayout.Bands[0].Columns[1].Width = 400;
			ugDictionary.DisplayLayout.Bands[0].Columns[1].Header.Caption = "Описание";
			
			// Disabling cell activation keeps the grid read-only while rows stay selectable
			// through RowSelect.
			foreach (UltraGridColumn col in ugDictionary.DisplayLayout.Bands[0].Columns)
				col.CellActivation = Activation.Disabled;

			usbDictionary.Text = "";
		}

		private void CheckingMoveProfileFailed(object sender, Exception exception)
		{
			Utils.SetChildsEnabled(this, true, m_skipControls);

			Core.Logging.Loggers.Main.Error("Ошибка получения данных перемещаемого профиля. ", exception);

			// The failure is logged in both cases. Only a UserMessageException reaches the user
			// with its own wording.
			if (exception is UserMessageException)
				ChooseBox.Show(((UserMessageException) exception).UserMessage, 
					"Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
			else
				ChooseBox.Show("Ошибка проверки перемещаемого профиля", 
					"Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);

			// A failed check leaves nothing to choose, so the dialog closes.
			Close();
		}

		private void ugDictionary_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
		{
			// The source user is taken from the first cell of the double-clicked row.
			ProfileCopyFromAnotherUser(e.Row.Cells[0].Text);
		}

		private void ubOK_Click(object sender, EventArgs e)
		{
			// Without an active row there is no source user, so the user is only warned.
			if (ugDictionary.ActiveRow == null)
			{
				ChooseBox.Show("Выберите пользователя!", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
				return;
			}

			ProfileCopyFromAnotherUser(ugDictionary.ActiveRow.Cells[0].Text);
		}

		private void ubCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		#region Копирование профиля

		private void ProfileCopyFromAnotherUser(string key)
		{
			// This overwrites m_bgHandler from the load check. The key passed to BackgroundHelper
			// reaches the worker as arguments[0].
			m_bgHandler = MTManager.GetBGHandler(
				BGHandlerTypes.ExtendedDualMode,
				this,
				107,
				new BackgroundHelper(
					ProfileCopingFromAnotherUser,
					key),
				ProfileCopingFromAnotherUserCompleted,
				ProfileCopingFromAnotherUserFailed);

			if (m_bgHandler == null)
				return;

			m_skipControls = Utils.SetChildsEnabled(this, false, null);
			// Запуск операции
			m_bgHandler.ExecuteOperation("Пожалуйста подождите, замена профиля...");
		}

		private bool ProfileCopingFromAnotherUser(
			IBackgroundHandler bghandler, out object result, params object[] arguments)
		{
			// Arguments are the database, the target user (this form's user) and the source user
			// chosen in the grid.
			DBServerOperationsController.ProfileCopyFromAnotherUser(m_databaseName, m_userName, (string)arguments[0]);

			result = null;

			return true;
		}

		/// <summary>
		/// After success the dialog stays open and only re-enables its controls, so it is closed
		/// with Cancel.
		/// </summary>
		private void ProfileCopingFromAnotherUserCompleted(object sender, CompleteState state)
		{
			Utils.SetChildsEnabled(this, true, m_skipControls);

			ChooseBox.Show("Профиль пользователя заменён",
				"Внимание", ChooseBoxButtons.OK, ChooseIcons.Exclamation);
		}

		/// <summary>
		/// Unlike a failed check, a failed copy keeps the dialog open so another user can be tried.
		/// </summary>
		private void ProfileCopingFromAnotherUserFailed(object sender, Exception exception)
		{
			Utils.SetChildsEnabled(this, true, m_skipControls);

			ChooseBox.Show("ошибка замены профиля пользователя",
				"Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
		}

		#endregion

		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProfileCopy));
			this.usbDictionary = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.FormDictionary_Fill_Panel = new System.Windows.Forms.Panel();
			this.ubCancel = new Infragistics.Win.Misc.UltraButton();
			this.ubOK = new Infragistics.Win.Misc.UltraButton();
			this.ugDictionary = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
			this._FormDictionary_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.utmDictionary = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._FormDictionary_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormDictionary_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormDictionary_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.FormDictionary_Fill_Panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ugDictionary)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utmDictionary)).BeginInit();
			this.SuspendLayout();
			// 
			// usbDictionary
			// 
			this.usbDictionary.Location = new System.Drawing.Point(0, 322);
			this.usbDictionary.Name = "usbDictionary";
			this.usbDictionary.Size = new System.Drawing.Size(720, 23);
			this.usbDictionary.TabIndex = 0;
			// 
			// FormDictionary_Fill_Panel
			// 
			this.FormDictionary_Fill_Panel.Controls.Add(this.ubCancel);
			this.FormDictionary_Fill_Panel.Controls.Add(this.ubOK);
			this.FormDictionary_Fill_Panel.Controls.Add(this.ugDictionary);
			this.FormDictionary_Fill_Panel.Controls.Add(this.ksPanel1);
			this.FormDictionary_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormDictionary_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FormDictionary_Fill_Panel.Location = new System.Drawing.Point(0, 0);
			this.FormDictionary_Fill_Panel.Name = "FormDictionary_Fill_Panel";
			this.FormDictionary_Fill_Panel.Size = new System.Drawing.Size(720, 322);
			this.FormDictionary_Fill_Panel.TabIndex = 1;
			// 
			// ubCancel
			// 
			this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
			this.ubCancel.Location = new System.Drawing.Point(633, 293);
			this.ubCancel.Name = "ubCancel";
			this.ubCancel.Size = new System.Drawing.Size(75, 23);
			this.ubCancel.TabIndex = 2;
			this.ubCancel.Text = "Отмена";
			this.ubCancel.Click += new System.EventHandler(this.ubCancel_Click);
			// 
			// ubOK
			// 
			this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
			this.ubOK.Location = new System.Drawing.Point(552, 293);
			this.ubOK.Name = "ubOK";
			this.ubOK.Size = new System.Drawing.Size(75, 23);
			this.ubOK.TabIndex = 1;
			this.ubOK.Text = "ОК";
			this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
			// 
			// ugDictionary
			// 
			this.ugDictionary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.ugDictionary.DisplayLayout.Appearance = appearance1;
			this.ugDictionary.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.ugDictionary.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance2.BorderColor = System.Drawing.SystemColors.Window;
			this.ugDictionary.DisplayLayout.GroupByBox.Appearance = appearance2;
			appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ugDictionary.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
			this.ugDictionary.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance4.BackColor2 = System.Drawing.SystemColors.Control;
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ugDictionary.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
			this.ugDictionary.DisplayLayout.MaxColScrollRegions = 1;
			this.ugDictionary.DisplayLayout.MaxRowScrollRegions = 1;
			appearance5.BackColor = System.Drawing.SystemColors.Window;
			appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ugDictionary.DisplayLayout.Override.ActiveCellAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.Highlight;
			appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.ugDictionary.DisplayLayout.Override.ActiveRowAppearance = appearance6;
			this.ugDictionary.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.ugDictionary.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance7.BackColor = System.Drawing.SystemColors.Window;
			this.ugDictionary.DisplayLayout.Override.CardAreaAppearance = appearance7;
			appearance10.BorderColor = System.Drawing.Color.Silver;
			appearance10.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.ugDictionary.DisplayLayout.Override.CellAppearance = appearance10;
			this.ugDictionary.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			this.ugDictionary.DisplayLayout.Override.CellPadding = 0;
			appearance11.BackColor = System.Drawing.SystemColors.Control;
			appearance11.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance11.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance11.BorderColor = System.Drawing.SystemColors.Window;
			this.ugDictionary.DisplayLayout.Override.GroupByRowAppearance = appearance11;
			appearance12.TextHAlignAsString = "Left";
			this.ugDictionary.DisplayLayout.Override.HeaderAppearance = appearance12;
			this.ugDictionary.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.ugDictionary.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance8.BackColor = System.Drawing.SystemColors.Window;
			appearance8.BorderColor = System.Drawing.Color.Silver;
			this.ugDictionary.DisplayLayout.Override.RowAppearance = appearance8;
			this.ugDictionary.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			appearance9.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ugDictionary.DisplayLayout.Override.TemplateAddRowAppearance = appearance9;
			this.ugDictionary.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.ugDictionary.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.ugDictionary.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.ugDictionary.Location = new System.Drawing.Point(3, 12);
			this.ugDictionary.Name = "ugDictionary";
			this.ugDictionary.Size = new System.Drawing.Size(705, 275);
			this.ugDictionary.TabIndex = 0;
			this.ugDictionary.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.ugDictionary_DoubleClickRow);
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(720, 322);
			this.ksPanel1.TabIndex = 3;
			// 
			// _FormDictionary_Toolbars_Dock_Area_Left
			// 
			this._FormDictionary_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormDictionary_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._FormDictionary_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FormDictionary_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormDictionary_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
			this._FormDictionary_Toolbars_Dock_Area_Left.Name = "_FormDictionary_Toolbars_Dock_Area_Left";
			this._FormDictionary_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 322);
			this._FormDictionary_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmDictionary;
			// 
			// utmDictionary
			// 
			this.utmDictionary.DesignerFlags = 1;
			this.utmDictionary.DockWithinContainer = this;
			this.utmDictionary.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
			// 
			// _FormDictionary_Toolbars_Dock_Area_Right
			// 
			this._FormDictionary_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormDictionary_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._FormDictionary_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FormDictionary_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormDictionary_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(720, 0);
			this._FormDictionary_Toolbars_Dock_Area_Right.Name = "_FormDictionary_Toolbars_Dock_Area_Right";
			this._FormDictionary_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 322);
			this._FormDictionary_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmDictionary;
			// 
			// _FormDictionary_Toolbars_Dock_Area_Top
			// 
			this._FormDictionary_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormDictionary_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._FormDictionary_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FormDictionary_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormDictionary_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._FormDictionary_Toolbars_Dock_Area_Top.Name = "_FormDictionary_Toolbars_Dock_Area_Top";
			this._FormDictionary_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(720, 0);
			this._FormDictionary_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmDictionary;
			// 
			// _FormDictionary_Toolbars_Dock_Area_Bottom
			// 
			this._FormDictionary_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormDictionary_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._FormDictionary_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FormDictionary_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormDictionary_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 322);
			this._FormDictionary_Toolbars_Dock_Area_Bottom.Name = "_FormDictionary_Toolbars_Dock_Area_Bottom";
			this._FormDictionary_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(720, 0);
			this._FormDictionary_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmDictionary;
			// 
			// FormProfileCopy
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(720, 345);
			this.Controls.Add(this.FormDictionary_Fill_Panel);
			this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this.usbDictionary);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "FormProfileCopy";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Выберите пользователя для копирования профиля";
			this.Load += new System.EventHandler(this.FormProfileCopy_Load);
			this.FormDictionary_Fill_Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ugDictionary)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utmDictionary)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar usbDictionary;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utmDictionary;
		private Panel FormDictionary_Fill_Panel;
		private Infragistics.Win.Misc.UltraButton ubCancel;
		private Infragistics.Win.Misc.UltraButton ubOK;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugDictionary;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDictionary_Toolbars_Dock_Area_Bottom;
		private Core.WinViews.Controls.KSPanel ksPanel1;

		/// <summary>
		/// Both values are set once in the constructor and used by both background operations.
		/// </summary>
		private readonly string m_databaseName;
		private readonly string m_userName;

		// фоновый обработчик
		private IBackgroundHandler m_bgHandler;
		// Controls, которые НЕ блокировать
		private string[] m_skipControls;
	}
}
