/*
 * Edit form for a server job: a name, a target database, an enabled flag and a grid of schedules,
 * all bound to the DataSet inside the current outcome. Draw sets the name length for the connected
 * database type, wires the toolbar and name handlers, then calls BindData, which RefreshView also
 * runs. Table "table" supplies the database choices, "table1" the job fields and "table2" the
 * schedule rows, shown only where del=0. Toolbar clicks open a scheduler dialog for new or
 * existing rows, or remove or mark rows. The save, check and dictionary buttons only raise events
 * for outside handlers.
 */
using System;
using System.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.SystemColors;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.MonoViews.Forms;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.Configuration;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Utils;
using Allabex.Core;
using Allabex.DbClient;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Meta.MonoViews.UI
{
	/// <summary>
	/// Документ Задача сервера
	/// </summary>	
	public class ServerJobEditView: BaseDocumentEditView, IServerJobEditView
	{
		#region Декларации событий

		/// <summary>
		/// Запуск задачи
		/// </summary>
		public event ViewEventHandler<IServerJobEditView, EventArgs> CommandCheck;

		#endregion

		#region Элементы управления

		private KSPanel ksPanel1;
		private MonoLabel ultraLabel1;
		private MonoCheckEditor uceEnabled;
		private MonoLabel ultraLabel3;
		private MonoTextEditor uteName;
		private MonoComboEditor cmbDatabases;
		private MonoGroupBox ultraGroupBox1;
		private MonoButton btnCheck;
		private MonoButton btnClose;
		private MonoButton btnSave;
		private MonoGroupBox ultraGroupBox2;
		private KSPanel ksPanel2;
		private ToolbarsManager ultraToolbarsManager1;
		private ToolbarsDockArea _ksPanel2_Toolbars_Dock_Area_Left;
		private ToolbarsDockArea _ksPanel2_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _ksPanel2_Toolbars_Dock_Area_Bottom;
		private ToolbarsDockArea _ksPanel2_Toolbars_Dock_Area_Top;
		private MonoGridControl gSchedulers;
		private MonoButton btnDictionary;
		/// <summary>
		/// Container that owns the toolbars manager, so Dispose releases it with the form.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

	   	#region Конструкторы

		/// <summary>
		/// Конструктор
		/// </summary>
		public ServerJobEditView()
			:base()
		{
			AutoScaleMode = AutoScaleMode.None;
			InitializeComponent();
			// Scaling and font changes run after InitializeComponent so they reach every control
			// it created.
			FormUtils.ScaleForm(this);
			FormUtils.SetPlatformSpecificFont(this);
			Icon = ResourceProvider.LoadIconFromImage("schedule");
			Name = "ServerJobEdit";
		}

		#endregion 

		#region Reflection
		/// <summary>
		/// Доступ к данным View
		/// </summary>
		private DataSet DataSource
		{
			get
			{
				// Casts OutcomeInfo and its Outcome on each read, so it always yields the current
				// DataSet; an outcome of another type throws InvalidCastException here.
				return ((RelationalOutcome)((DocumentEditOutcomeInfo)OutcomeInfo).Outcome).Data;
			}
		}
		#endregion

		#region Методы
		/// <summary>
		/// Отрисовка View
		/// </summary>
		/// <param name="viewState"></param>
		public override void Draw(IViewState viewState)
		{
			//В случае postgresql длина имени не ограничена и выходит за пределы
			//отведенного поля, соответственно урезаем кол-во отображемых
			//символов для postgresql,для mssql оставляем как есть.
			switch (ApplicationContext.Current.ConnectionSettings.DataSourceType)
			{
				// Source types other than these two keep the designer's MaxLength.
				case DataSourceTypes.SqlServer:
					uteName.MaxLength = 128;
					break;
				case DataSourceTypes.Postgre:
					uteName.MaxLength = 30;
					break;
			}

			ToolbarUtils.Configure(ultraToolbarsManager1);
			ultraToolbarsManager1.Toolbars[0].Tools["btnCreate"].Image = ResourceProvider.LoadImage("new");
			ultraToolbarsManager1.Toolbars[0].Tools["btnEdit"].Image = ResourceProvider.LoadImage("edit");
			ultraToolbarsManager1.Toolbars[0].Tools["btnDelete"].Image = ResourceProvider.LoadImage("delete");
			// This subscription is removed in OnFormClosed.
			ultraToolbarsManager1.ToolClick += OnToolbarsManagerToolClick;
			ultraLabel1.ForeColor = KSColors.IsRequiredFieldLabelColor;
			ultraLabel1.Font = new System.Drawing.Font(ultraLabel1.Font,  System.Drawing.FontStyle.Bold);
			uteName.TextChanged += uteName_TextChanged;
			// BindData runs before the Save check so the check sees the bound name, whether or not
			// binding raised TextChanged.
			BindData();			
			uteName.Select();
			btnSave.Enabled = !String.IsNullOrEmpty(uteName.Text);
			base.Draw(viewState);
		}

		/// <summary>
		/// TextChanged
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void uteName_TextChanged(object sender, EventArgs e)
		{
			// Save stays enabled only while the name is non-empty; whitespace still counts as
			// text.
			btnSave.Enabled = !String.IsNullOrEmpty(uteName.Text);
		}

		/// <summary>
		/// Обновить данные в представлении
		/// </summary>
		/// <param name="viewState"></param>
		public override void RefreshView(IViewState viewState)
		{
			// Rebinds every control so the view shows the DataSet as it now stands.
			BindData();
			base.RefreshView(viewState);
		}

		/// <summary>
		/// Событие закрытия формы
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFormClosed(MonoFormClosedEventArgs e)
		{
			ultraToolbarsManager1.ToolClick -= OnToolbarsManagerToolClick;
			base.OnFormClosed(e);
		}


		/// <summary>
		/// Заполнение контролов
		/// </summary>
		private void BindData()
		{
			// Bindings are reset before binding again because BindData runs from both Draw and
			// RefreshView.
			uteName.ResetBindings();
			ControlUtils.BindData(uteName, "Text", DataSource, "table1.step_name");
			
			// On PostgreSQL, a name that is already filled on a document with a non-empty link
			// becomes read-only; nothing here sets ReadOnly back to false.
			if(ApplicationContext.Current.ConnectionSettings.DataSourceType == DataSourceTypes.Postgre
				&& !string.IsNullOrEmpty(uteName.Text)
				&& !string.IsNullOrEmpty(((DocumentEditIdentifier)OutcomeInfo.OutcomeIdentifier).Link))
			{
					uteName.ReadOnly = true;
			}
			cmbDatabases.ResetBindings();
			// The list is rebuilt from "table" on each call, with dbid as the item value and
			// name_db as its text; binding goes through Text, so database_name must match a
			// display text.
			cmbDatabases.Items.Clear();

			foreach (DataRow dbRow in DataSource.Tables["table"].Rows)
			{
				cmbDatabases.Items.Add(dbRow["dbid"], dbRow["name_db"].ToString());
			}

			ControlUtils.BindData(cmbDatabases, "Text", DataSource, "table1.database_name");

            uceEnabled.ResetBindings();
            // If table1 has no "enabled" column, the check box is hidden instead of bound.
            if (DataSource.Tables["table1"].Columns.Contains("enabled"))
				ControlUtils.BindData(uceEnabled, "Checked", DataSource, "table1.enabled");
			else
				uceEnabled.Visible=false;

			DataView dv = DataSource.Tables["table2"].DefaultView;
			// Rows marked del=1 by DeleteScheduler vanish from the grid but stay in the DataSet.
			dv.RowFilter = "del=0";
			gSchedulers.DataSource = dv;
			gSchedulers.DataBind();
			GridUtils.ConfigureLite(gSchedulers);
			// Keys are matched in lower case; only sched_name and enabled stay visible, and every
			// column is read-only.
			foreach (MonoGridColumn column in gSchedulers.Columns)
			{
				column.CellActivation = MonoActivation.NoEdit;
				switch (column.Key.ToLower())
				{
					case "sched_name":
						column.Header.Caption = "Наименование";
						break;
					case "enabled":
						column.Header.Caption = "Разрешено";
						column.Style = MonoGridColumnStyle.CheckBox;
						break;
					default:
						column.Hidden = true;
						break;
				}
			}
		}

		/// <summary>
		/// Обработка выбора в тулбаре
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnToolbarsManagerToolClick(object sender, ToolClickEventArgs e)
		{
			switch (e.Tool.Key)
			{
				case "btnCreate":
					{
						//Сгенерируем уникальный идентификатор для расписания(по типу для отчета), 
						//для того чтобы отличать расписания которые еще не в таблице от записанных.
						//Для postgresql требуется уникальность id (primary key).
						int newid = -Allabex.Core.Utils.Utils.GetULink31();
						// A negative id marks a schedule that is not yet stored; if GetULink31
						// returns 57, the new id is -57.
						OpenScheduler(newid);
					}
					break;
				case "btnEdit":
					// With no active row, or an active row that is not a data row, the click does
					// nothing.
					if (gSchedulers.ActiveRow == null || !gSchedulers.ActiveRow.IsDataRow)
						break;
					int id = Convert.ToInt32(gSchedulers.ActiveRow.GetCellValue("sched_id"));
					OpenScheduler(id);
					break;
				case "btnDelete":
					if (gSchedulers.ActiveRow == null || !gSchedulers.ActiveRow.IsDataRow)
						break;
					id = Convert.ToInt32(gSchedulers.ActiveRow.GetCellValue("sched_id"));
					DeleteScheduler(id);
					break;
			}
		}

		private void OpenScheduler(int id)
		{
			// On PostgreSQL, a negative id that matches no row is ignored when table2 already has
			// rows; when table2 is empty, the dialog opens.
			if (id < 0 && ApplicationContext.Current.ConnectionSettings.DataSourceType == DataSourceTypes.Postgre
				&& DataSource.Tables["table2"].Rows.Count > 0
				&& DataSource.Tables["table2"].Select("sched_id=" + id).Length == 0)
				return;
			DataRow[] rows = DataSource.Tables["table2"].Select("sched_id=" + id);
			// Zero or several matches give null, so the dialog result is then added as a new row.
			DataRow row = rows.Length == 1 ? rows[0] : null;
			ServerJobScheduling scheduling = ServerJobSchedulerForm.GetScheduler(row, id);
			using (ServerJobSchedulerForm form = new ServerJobSchedulerForm(scheduling))
			{
				// Only OK writes back; any other result leaves the DataSet unchanged.
				if (form.ShowDialog(this) == MonoDialogResult.OK)
				{
					bool isNew = false;
					if (row == null)
					{
						row = DataSource.Tables["table2"].NewRow();
						isNew = true;
					}
					// The row is filled before Add, so a new row enters table2 with its values
					// set; an existing row is updated in place.
					ServerJobSchedulerForm.PutScheduler(form.Scheduling, row);
					if (isNew)
					{
						DataSource.Tables["table2"].Rows.Add(row);
					}
				}
			}
		}
		private void DeleteScheduler(int id)
		{
			DataRow[] rows = DataSource.Tables["table2"].Select("sched_id=" + id);
			// Exactly one match is required; otherwise nothing changes.
			if (rows.Length == 1)
			{
				//если идет добавление новой записи независимо от того приняты ли ранее какие-то изменения.
				if (Convert.ToInt32(rows[0]["sched_id"]) < 0)
				{
					// A negative id was never stored, so the row is removed from the DataSet
					// directly.
					rows[0].Delete();
				}
				else
				{
					// A stored row is kept and flagged, so it stays in table2 for whatever code
					// saves the DataSet.
					rows[0]["del"] = 1;
				}
			}
		}

		/// <summary>
		/// Обработка кнопки Проверить
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCheck_Click(object sender, EventArgs e)
		{
			// The null check skips the raise when nothing is subscribed.
			if (CommandCheck != null)
				CommandCheck(this, new EventArgs());
		}

		/// <summary>
		/// Обработка кнопки Сохранить
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSave_Click(object sender, EventArgs e)
		{
			// The save itself is done by whatever handles this view event; the form only reports
			// the request.
			FireViewEvent(new SavingViewEventArgs(this.OutcomeInfo));
		}

		private void btnDictionary_Click(object sender, EventArgs e)
		{
			// Requests the getDict function with four named parameters passed as literal strings
			// and control state Create; FireDictionarySelect passes the request on.
			DictionaryArguments dictionaryArguments = new DictionaryArguments
			{
				ControlSchema = new ControlSchema2() {ControlDictionaryMethod = new Functions()
				{
					Items = new FunctionsFunction[]
					{
						new FunctionsFunction()
						{
							Name ="getDict",
							Param = new FunctionsFunctionParam[]
							{
								new FunctionsFunctionParam()
								{
									Name = "DictFields",
									Value = "job_tsql"
								},
								new FunctionsFunctionParam()
								{
									Name = "DocFields",
									Value = "2.cmd"
								},
								new FunctionsFunctionParam()
								{
									Name = "DictObject",
									Value = "DICTIONARY_JOB"
								},
								new FunctionsFunctionParam()
								{
									Name = "CacheOff",
									Value = "true"
								}
							}
						}
					}
				}},
				
				ControlStateInfo = {State = ControlState.Create}
			};
			FireDictionarySelect(dictionaryArguments);
		}
		#endregion

		#region Дизайнер

		/// <summary>
		/// Освобождение ресурсов
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Disposing the container also disposes the toolbars manager created with it.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The toolbar gets three buttons by key, and the manager gets three tools with the same
		/// keys that carry the captions; Draw finds them by these keys in Toolbars[0].
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			Toolbar toolbar1 = new Toolbar("UltraToolbar1");
			ButtonTool buttonTool1 = new ButtonTool("btnCreate");
			ButtonTool buttonTool2 = new ButtonTool("btnEdit");
			ButtonTool buttonTool3 = new ButtonTool("btnDelete");
			ButtonTool buttonTool4 = new ButtonTool("btnCreate");
			ButtonTool buttonTool5 = new ButtonTool("btnEdit");
			ButtonTool buttonTool6 = new ButtonTool("btnDelete");
			ksPanel1 = new KSPanel();
			ultraGroupBox2 = new MonoGroupBox();
			ksPanel2 = new KSPanel();
			gSchedulers = new MonoGridControl();
			_ksPanel2_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
			ultraToolbarsManager1 = new ToolbarsManager(components);
			_ksPanel2_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
			_ksPanel2_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
			_ksPanel2_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
			btnClose = new MonoButton();
			btnSave = new MonoButton();
			ultraGroupBox1 = new MonoGroupBox();
			btnDictionary = new MonoButton();
			btnCheck = new MonoButton();
			cmbDatabases = new MonoComboEditor();
			uceEnabled = new MonoCheckEditor();
			ultraLabel3 = new MonoLabel();
			uteName = new MonoTextEditor();
			ultraLabel1 = new MonoLabel();
			// 
			// ksPanel1
			// 
			ksPanel1.AutoScroll = false;
			ksPanel1.Controls.Add(ultraGroupBox2);
			ksPanel1.Controls.Add(btnClose);
			ksPanel1.Controls.Add(btnSave);
			ksPanel1.Controls.Add(ultraGroupBox1);
			ksPanel1.Controls.Add(cmbDatabases);
			ksPanel1.Controls.Add(uceEnabled);
			ksPanel1.Controls.Add(ultraLabel3);
			ksPanel1.Controls.Add(uteName);
			ksPanel1.Controls.Add(ultraLabel1);
			ksPanel1.Dock = MonoDockStyle.Fill;
			ksPanel1.Location = new System.Drawing.Point(0, 0);
			ksPanel1.Name = "ksPanel1";
			ksPanel1.Size = new System.Drawing.Size(784, 562);
			ksPanel1.TabIndex = 0;
			// 
			// ultraGroupBox2
			// 
			ultraGroupBox2.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			ultraGroupBox2.Controls.Add(ksPanel2);
			ultraGroupBox2.Location = new System.Drawing.Point(12, 352);
			ultraGroupBox2.Name = "ultraGroupBox2";
			ultraGroupBox2.Size = new System.Drawing.Size(760, 149);
			ultraGroupBox2.TabIndex = 9;
			ultraGroupBox2.Text = "Триггеры:";
			// 
			// ksPanel2
			// 
			ksPanel2.AutoScroll = false;
			ksPanel2.Controls.Add(gSchedulers);
			ksPanel2.Controls.Add(_ksPanel2_Toolbars_Dock_Area_Left);
			ksPanel2.Controls.Add(_ksPanel2_Toolbars_Dock_Area_Right);
			ksPanel2.Controls.Add(_ksPanel2_Toolbars_Dock_Area_Bottom);
			ksPanel2.Controls.Add(_ksPanel2_Toolbars_Dock_Area_Top);
			ksPanel2.Dock = MonoDockStyle.Fill;
			ksPanel2.Location = new System.Drawing.Point(3, 16);
			ksPanel2.Name = "ksPanel2";
			ksPanel2.Padding = new MonoPadding(3);
			ksPanel2.Size = new System.Drawing.Size(754, 130);
			ksPanel2.TabIndex = 0;
			// 
			// gSchedulers
			// 
			gSchedulers.Dock = MonoDockStyle.Fill;
			gSchedulers.Location = new System.Drawing.Point(3, 30);
			gSchedulers.Name = "gSchedulers";
			gSchedulers.Size = new System.Drawing.Size(748, 97);
			gSchedulers.TabIndex = 6;
			gSchedulers.Text = "ultraGrid1";
			// 
			// _ksPanel2_Toolbars_Dock_Area_Left
			// 
			_ksPanel2_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			_ksPanel2_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			_ksPanel2_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(3, 30);
			_ksPanel2_Toolbars_Dock_Area_Left.Name = "_ksPanel2_Toolbars_Dock_Area_Left";
			_ksPanel2_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 97);
			_ksPanel2_Toolbars_Dock_Area_Left.ToolbarsManager = ultraToolbarsManager1;
			// 
			// ultraToolbarsManager1
			// 
			toolbar1.Tools.AddRange(new ToolBase[] { buttonTool1, buttonTool2, buttonTool3 });
			ultraToolbarsManager1.Toolbars.AddRange(new Toolbar[] { toolbar1 });
			buttonTool4.SharedProps.Caption = "Создать";
			buttonTool5.SharedProps.Caption = "Редактировать";
			buttonTool6.SharedProps.Caption = "Удалить";
			ultraToolbarsManager1.Tools.AddRange(new ToolBase[] { buttonTool4, buttonTool5, buttonTool6 });
			// 
			// _ksPanel2_Toolbars_Dock_Area_Right
			// 
			_ksPanel2_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			_ksPanel2_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			_ksPanel2_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(751, 30);
			_ksPanel2_Toolbars_Dock_Area_Right.Name = "_ksPanel2_Toolbars_Dock_Area_Right";
			_ksPanel2_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 97);
			_ksPanel2_Toolbars_Dock_Area_Right.ToolbarsManager = ultraToolbarsManager1;
			// 
			// _ksPanel2_Toolbars_Dock_Area_Bottom
			// 
			_ksPanel2_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			_ksPanel2_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			_ksPanel2_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(3, 127);
			_ksPanel2_Toolbars_Dock_Area_Bottom.Name = "_ksPanel2_Toolbars_Dock_Area_Bottom";
			_ksPanel2_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(748, 0);
			_ksPanel2_Toolbars_Dock_Area_Bottom.ToolbarsManager = ultraToolbarsManager1;
			// 
			// _ksPanel2_Toolbars_Dock_Area_Top
			// 
			_ksPanel2_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			_ksPanel2_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			_ksPanel2_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(3, 3);
			_ksPanel2_Toolbars_Dock_Area_Top.Name = "_ksPanel2_Toolbars_Dock_Area_Top";
			_ksPanel2_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(748, 27);
			_ksPanel2_Toolbars_Dock_Area_Top.ToolbarsManager = ultraToolbarsManager1;
			// 
			// btnClose
			// 
			btnClose.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			btnClose.DialogResult = MonoDialogResult.OK;
			btnClose.Location = new System.Drawing.Point(697, 527);
			btnClose.Name = "btnClose";
			btnClose.Size = new System.Drawing.Size(75, 23);
			btnClose.TabIndex = 9;
			btnClose.Text = "Закрыть";
			// 
			// btnSave
			// 
			btnSave.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			btnSave.Location = new System.Drawing.Point(616, 527);
			btnSave.Name = "btnSave";
			btnSave.Size = new System.Drawing.Size(75, 23);
			btnSave.TabIndex = 8;
			btnSave.Text = "Сохранить";
			btnSave.Click += btnSave_Click;
			// 
			// ultraGroupBox1
			// 
			ultraGroupBox1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			ultraGroupBox1.Controls.Add(btnDictionary);
			ultraGroupBox1.Controls.Add(btnCheck);
			ultraGroupBox1.Location = new System.Drawing.Point(12, 65);
			ultraGroupBox1.Name = "ultraGroupBox1";
			ultraGroupBox1.Size = new System.Drawing.Size(760, 281);
			ultraGroupBox1.TabIndex = 6;
			ultraGroupBox1.Text = "Выполняемая команда:";
			// 
			// btnDictionary
			// 
			btnDictionary.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			btnDictionary.Location = new System.Drawing.Point(578, 252);
			btnDictionary.Name = "btnDictionary";
			btnDictionary.Size = new System.Drawing.Size(85, 23);
			btnDictionary.TabIndex = 4;
			btnDictionary.Text = "Справочник";
			btnDictionary.Click += btnDictionary_Click;
			// 
			// btnCheck
			// 
			btnCheck.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			btnCheck.Location = new System.Drawing.Point(669, 252);
			btnCheck.Name = "btnCheck";
			btnCheck.Size = new System.Drawing.Size(85, 23);
			btnCheck.TabIndex = 5;
			btnCheck.Text = "Проверить";
			btnCheck.Click += btnCheck_Click;
			// 
			// cmbDatabases
			// 
			cmbDatabases.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			cmbDatabases.DropDownStyle = MonoDropDownStyle.DropDown;
			cmbDatabases.Location = new System.Drawing.Point(114, 38);
			cmbDatabases.Name = "cmbDatabases";
			cmbDatabases.Size = new System.Drawing.Size(658, 21);
			cmbDatabases.TabIndex = 2;
			// 
			// uceEnabled
			// 
			uceEnabled.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Left;
			uceEnabled.AutoSize = true;
			uceEnabled.Checked = true;
			uceEnabled.CheckState = CheckState.Checked;
			uceEnabled.Location = new System.Drawing.Point(18, 507);
			uceEnabled.Name = "uceEnabled";
			uceEnabled.Size = new System.Drawing.Size(350, 17);
			uceEnabled.TabIndex = 7;
			uceEnabled.Text = "Разрешена (задача будет выполняться в назначенное время)";
			// 
			// ultraLabel3
			// 
			ultraLabel3.BackColor = System.Drawing.Color.Transparent;
			ultraLabel3.AutoSize = true;
			ultraLabel3.Location = new System.Drawing.Point(12, 42);
			ultraLabel3.Name = "ultraLabel3";
			ultraLabel3.Size = new System.Drawing.Size(75, 14);
			ultraLabel3.TabIndex = 3;
			ultraLabel3.Text = "База данных:";
			// 
			// uteName
			// 
			uteName.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			uteName.Location = new System.Drawing.Point(114, 11);
			uteName.Name = "uteName";
			uteName.Size = new System.Drawing.Size(658, 21);
			uteName.TabIndex = 1;
			// 
			// ultraLabel1
			// 
			ultraLabel1.BackColor = System.Drawing.Color.Transparent;
			ultraLabel1.AutoSize = true;
			ultraLabel1.Location = new System.Drawing.Point(12, 15);
			ultraLabel1.Name = "ultraLabel1";
			ultraLabel1.Size = new System.Drawing.Size(86, 14);
			ultraLabel1.TabIndex = 0;
			ultraLabel1.Text = "Наименование:";
			// 
			// ServerJobEditView
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Caption = "Задача сервера";
			Size = new System.Drawing.Size(784, 562);
			Controls.Add(ksPanel1);
			Name = "ServerJobEditView";
			Text = "Задача сервера";
		}

		#endregion
	}
}
