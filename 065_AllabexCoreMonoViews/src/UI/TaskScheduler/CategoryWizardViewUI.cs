/*
 * A dialog for editing a task-scheduler category: its name, whether it may have triggers, and
 * which triggers apply to it. Draw reads the node, its CategoryNodeData, the parent and the
 * inherited triggers from a TaskSchedulerWizardViewState and fills the editors. The grid is bound
 * to a DataTable that UpdateTriggerList rebuilds: inherited triggers first, then the node's own.
 * Unchecked INCLUDED rows are written into the node's TriggerFilter by FillTriggerFilter, which
 * runs before refresh, removal and save. Creating or changing a trigger raises an "OPEN" view
 * event, and OK raises "SAVE" or "CREATE".
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tasks;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.TaskScheduler;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.ViewStates.TaskScheduler;

using Misc = Allabex.Core.MonoControls.Misc;
using MonoWinTabControl = Allabex.Core.MonoControls.MonoWinTabControl;
using MonoGtkEditors = Allabex.Core.MonoControls.MonoGtkEditors;
using Grid = Allabex.Core.MonoControls.Grid;

#endregion

namespace Allabex.Core.MonoViews.UI.TaskScheduler
{
	public class CategoryWizardViewUI : NestedFormViewScaledByFont, ICategoryWizardView
	{
		/// <summary>
		/// Grid backing table with the columns TRIGGER (the trigger object), INHERITED, INCLUDED
		/// (the checkbox) and DESCRIPTION. It is rebuilt in full on each update.
		/// </summary>
		private DataTable m_triggerList;
		private INode<NodeData> m_node; // узел
		private CategoryNodeData m_nodeData;
		private INode<NodeData> m_parentNode;
		private List<BaseTrigger> m_inheritedTriggers;

		/// <summary>
		/// True when the view state carries a non-empty HostName. It selects remote removal and is
		/// passed on in every OPEN, SAVE and CREATE event.
		/// </summary>
		private Boolean m_remoteConnection; // Продключение к WCF
		private MonoWinTabControl.MonoTabPageControl ultraTabPageControl2;
		private KSPanel ksPanel1;
		private Misc.MonoButton utbOK;
		private Misc.MonoButton utbCancel;
		private MonoWinTabControl.MonoTabControl ultraTabControl1;
		private MonoWinTabControl.MonoTabPageControl ultraTabPageControl1;
		private MonoWinTabControl.MonoTabPageControl ultraTabPageControl3;
		private Misc.MonoButton ubRemoveTrigger;
		private Misc.MonoButton ubChangeTrigger;
		private Misc.MonoButton ubCreateTrigger;
		private Grid.MonoGridControl ugTriggerList;
		private MonoLabel ultraLabel1;
		private MonoLabel ultraLabel6;
		private MonoGtkEditors.MonoTextEditor uteName;
		private Misc.MonoGroupBox ultraGroupBox1;
		private MonoLabel ultraLabel2;
		private MonoGtkEditors.MonoCheckEditor uceAllowTriggerInheritance;
		private MonoLabel ultraLabel3;

		private System.ComponentModel.IContainer components = null;

		public CategoryWizardViewUI()
		{
			InitializeComponent();

			Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("folder_add");

			ultraTabControl1.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;

			// Must run after InitializeComponent, because it binds ugTriggerList.
			CreateTriggerList();
		}

		private void CreateTriggerList()
		{
			m_triggerList = new DataTable();
			var col = new DataColumn("TRIGGER", typeof (BaseTrigger));
			col.Caption = "~H_" + col.Caption;
			m_triggerList.Columns.Add(col);

			col = new DataColumn("INHERITED", typeof (Boolean));
			col.Caption = "~H_" + col.Caption;
			m_triggerList.Columns.Add(col);

			m_triggerList.Columns.Add(new DataColumn("INCLUDED", typeof (Boolean)) {Caption = "~CHK_Включено"});
			m_triggerList.Columns.Add(new DataColumn("DESCRIPTION", typeof (String)) {Caption = "Триггер"});

			GridUtils.ConfigureLite(ugTriggerList, GridSettingsMask.ColumnChooserEnabled);
			ugTriggerList.DataSource = new BindingSource {DataSource = m_triggerList};
			GridUtils.SetColumnProperties(ugTriggerList, false, true);
		}

		private void UpdateTriggerList()
		{
			// The active row index is saved so the selection can be restored after Clear. It is
			// restored only if that index still exists: with row 3 active and only 3 rows left
			// (indices 0 to 2), nothing is selected.
			Int32 row = ugTriggerList.ActiveRow != null? ugTriggerList.ActiveRow.Index : -1;

			m_triggerList.Clear();

			DataRow dr;
			// Inherited triggers come first, so an own trigger's row index is offset by the number
			// of inherited triggers.
			foreach (var trg in m_inheritedTriggers)
			{
				dr = m_triggerList.NewRow();
				dr["TRIGGER"] = trg;
				dr["INHERITED"] = true;
				// TriggerFilter is an exclusion list, so a row is checked unless its trigger
				// appears there.
				dr["INCLUDED"] = !m_nodeData.TriggerFilter.Contains(trg);
				dr["DESCRIPTION"] = trg.Description;
				m_triggerList.Rows.Add(dr);
			}

			foreach (BaseTrigger trigger in m_nodeData.Triggers)
			{
				dr = m_triggerList.NewRow();
				dr["TRIGGER"] = trigger;
				dr["INHERITED"] = false;
				dr["INCLUDED"] = !m_nodeData.TriggerFilter.Contains(trigger);
				dr["DESCRIPTION"] = trigger.Description;
				m_triggerList.Rows.Add(dr);
			}

			if (row >= 0 && ugTriggerList.Rows.Count > row)
			{
				ugTriggerList.ActiveRow = ugTriggerList.Rows[row];
			}
		}

		public override void Draw(IViewState viewState)
		{
			// Any other view state is ignored entirely, including the base Draw.
			if(!(viewState is TaskSchedulerWizardViewState))
				return;

			m_node = ((TaskSchedulerWizardViewState) viewState).Node; // узел
			m_nodeData = (CategoryNodeData) ((TaskSchedulerWizardViewState) viewState).NodeData;
			m_parentNode = ((TaskSchedulerWizardViewState) viewState).ParentNode;
			m_inheritedTriggers = ((TaskSchedulerWizardViewState) viewState).InheritedTriggers;
			m_remoteConnection = !String.IsNullOrEmpty(((TaskSchedulerWizardViewState)viewState).HostName);
			Text = ((TaskSchedulerWizardViewState) viewState).FormTitle;

			uteName.Text = m_nodeData.Name;
			uceAllowTriggerInheritance.Checked = m_nodeData.AllowTriggerInheritance;
			UpdateTriggerList();

			// A remote user who is not a general admin cannot save, because OK is disabled. The
			// trigger buttons stay enabled.
			if (m_remoteConnection && !ApplicationContext.Current.ConnectionSettings.UserIsGeneralAdmin) // Чтоб не было ошибки у пользователя
			{
				utbOK.Enabled = false;
			}

			base.Draw(viewState);
		}

		public override void RefreshView(IViewState viewState)
		{
			// The rebuild re-derives INCLUDED from TriggerFilter. Checkbox changes must be
			// captured first, or any unchecks made since the last capture are lost.
			FillTriggerFilter();
			UpdateTriggerList();
		}

		private void ubCreateTrigger_Click(Object sender, EventArgs e)
		{
			// A null trigger in the fifth slot marks a new trigger. Change and double-click pass
			// the selected trigger in that same position.
			FireViewEvent(new ViewEventArgs2
				(
				"OPEN",
				new Object[] {OutcomeInfo, m_node, m_nodeData, m_parentNode, null, m_remoteConnection}
				)
				);
		}

		private void uceAllowTriggerInheritance_CheckedChanged(System.Object sender, System.EventArgs e)
		{
			// This only toggles the controls. m_nodeData.AllowTriggerInheritance is updated only
			// when OK is pressed.
			Boolean _checked = ((MonoGtkEditors.MonoCheckEditor)sender).Checked;
			SetEnabledTriggerList(_checked);
		}

		private void SetEnabledTriggerList(Boolean value)
		{
			ugTriggerList.Enabled = value;
			ubCreateTrigger.Enabled = value;
			ubChangeTrigger.Enabled = value;
			ubRemoveTrigger.Enabled = value;
		}

		private void ubChangeTrigger_Click(Object sender, EventArgs e)
		{
			if (ugTriggerList.ActiveRow == null)
			{
				ChooseBox.Show("Выберите триггер", "Внимание", ChooseIcons.Warning);
				return;
			}
			else if ((Boolean)ugTriggerList.ActiveRow.GetCellValue("INHERITED"))
			{
				// Inherited rows belong to a parent category, so they cannot be edited here.
				ChooseBox.Show("Выбранный триггер является наследованным. Для его изменения перейдите к родительской категории", "Внимание", ChooseIcons.Warning);
				return;
			}

			FireViewEvent(new ViewEventArgs2
				(
				"OPEN",
				new Object[] {OutcomeInfo, m_node, m_nodeData, m_parentNode, (BaseTrigger) ugTriggerList.ActiveRow.GetCellValue("TRIGGER"), m_remoteConnection}
				)
				);
		}

		private void ubRemoveTrigger_Click(Object sender, EventArgs e)
		{
			if (ugTriggerList.ActiveRow == null)
			{
				ChooseBox.Show("Выберите триггер", "Внимание", ChooseIcons.Warning);
				return;
			}
			else if ((Boolean)ugTriggerList.ActiveRow.GetCellValue("INHERITED"))
			{
				ChooseBox.Show("Выбранный триггер является наследованным. Для его удаления перейдите к родительской категории", "Внимание", ChooseIcons.Warning);
				return;
			}

			if (ChooseBox.Show("Удалить выбранный триггер?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Warning) == ChooseBoxDialogResult.Yes)
			{
				// The checkbox states are captured before the list is rebuilt at the end of this
				// branch.
				FillTriggerFilter();
				var trigger = (BaseTrigger) ugTriggerList.ActiveRow.GetCellValue("TRIGGER");
				// With no node the category is not yet saved, so the trigger is dropped from the
				// in-memory list. Otherwise removal goes through TaskScheduler, remotely or
				// locally depending on the connection.
				if (m_node == null)
				{
					((ArrayList)m_nodeData.Triggers).Remove(trigger);
				}
				else
				{
					if (m_remoteConnection)
					{
						Allabex.Core.Tasks.TaskScheduler.RemoveTriggerRemote(trigger, m_node);
					}
					else
					{
						Allabex.Core.Tasks.TaskScheduler.Instance.RemoveTrigger(trigger, m_node); 
					}
				}
				UpdateTriggerList();
			}
		}

		private void utbOK_Click(Object sender, EventArgs e)
		{
			// Only an empty name is rejected; a name of spaces passes.
			if (String.IsNullOrEmpty(uteName.Text))
			{
				ChooseBox.Show("Введите наименование категории", "Внимание", ChooseIcons.Warning);
				return;
			}

			m_nodeData.Name = uteName.Text;
			m_nodeData.AllowTriggerInheritance = uceAllowTriggerInheritance.Checked;
			FillTriggerFilter();

			{
				// The existence of m_node decides the event: "SAVE" when it exists, "CREATE" when
				// it does not. The payload is the parent node, the edited data and the remote
				// flag. The form closes right after firing.
				FireViewEvent(new ViewEventArgs2(m_node != null? "SAVE" : "CREATE", new Object[] {m_parentNode, m_nodeData, m_remoteConnection}));
				Close();
			}
		}

		/// <summary>
		/// Rebuilds TriggerFilter from scratch out of every unchecked row, inherited or own. For
		/// example, with two inherited triggers and one own trigger, unchecking the second
		/// inherited one leaves exactly that trigger in the filter.
		/// </summary>
		private void FillTriggerFilter()
		{
			((ArrayList)m_nodeData.TriggerFilter).Clear();
			foreach (DataRow dr in m_triggerList.Rows)
			{
				if ((Boolean) dr["INCLUDED"])
					continue;

				((ArrayList)m_nodeData.TriggerFilter).Add(dr["TRIGGER"]);
			}
		}

		private void ugTriggerList_DoubleClickRow(Object sender, MonoDoubleClickRowEventArgs e)
		{
			var grid = (Grid.MonoGridControl) sender;
			// Double-clicks on headers or non-data rows, or when no row is active, are ignored.
			if (grid == null || grid.ActiveRow == null || grid.ActiveRow.Index < 0 || !grid.ActiveRow.IsDataRow)
				return;

			if ((Boolean)grid.ActiveRow.GetCellValue("INHERITED"))
			{
				ChooseBox.Show("Выбранный триггер является наследованным. Для его изменения перейдите к родительской категории", "Внимание", ChooseIcons.Warning);
				return;
			}

			FireViewEvent(new ViewEventArgs2
				(
				"OPEN",
				new Object[] {OutcomeInfo, m_node, m_nodeData, m_parentNode, (BaseTrigger) ugTriggerList.ActiveRow.GetCellValue("TRIGGER"), m_remoteConnection}
				)
				);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Builds the layout: a "General" tab holding the name and a "Triggers" tab holding the
		/// option group, the grid and its buttons. Cancel closes through its DialogResult and has
		/// no click handler.
		/// </summary>
		private void InitializeComponent()
		{
			MonoWinTabControl.MonoTab utMain = new MonoWinTabControl.MonoTab();
			MonoWinTabControl.MonoTab tabTriggers = new MonoWinTabControl.MonoTab();
			this.ultraTabPageControl1 = new MonoWinTabControl.MonoTabPageControl();
			this.ultraLabel6 = new MonoLabel();
			this.uteName = new MonoGtkEditors.MonoTextEditor();
			this.ultraTabPageControl3 = new MonoWinTabControl.MonoTabPageControl();
			this.ultraLabel3 = new MonoLabel();
			this.ultraGroupBox1 = new Misc.MonoGroupBox();
			this.ultraLabel2 = new MonoLabel();
			this.uceAllowTriggerInheritance = new MonoGtkEditors.MonoCheckEditor();
			this.ubRemoveTrigger = new Misc.MonoButton();
			this.ubChangeTrigger = new Misc.MonoButton();
			this.ubCreateTrigger = new Misc.MonoButton();
			this.ugTriggerList = new Grid.MonoGridControl();
			this.ultraLabel1 = new MonoLabel();
			this.ultraTabPageControl2 = new MonoWinTabControl.MonoTabPageControl();
			this.ksPanel1 = new KSPanel();
			this.utbOK = new Misc.MonoButton();
			this.utbCancel = new Misc.MonoButton();
			this.ultraTabControl1 = new MonoWinTabControl.MonoTabControl();
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.Add(this.ultraLabel6);
			this.ultraTabPageControl1.Controls.Add(this.uteName);
			this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(641, 337);
			// 
			// ultraLabel6
			// 
			this.ultraLabel6.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel6.Location = new System.Drawing.Point(11, 17);
			this.ultraLabel6.Name = "ultraLabel6";
			this.ultraLabel6.Size = new System.Drawing.Size(158, 23);
			this.ultraLabel6.TabIndex = 22;
			this.ultraLabel6.Text = "Наименование категории:";
			// 
			// uteName
			// 
			this.uteName.Anchor = (MonoAnchorStyles.Top | MonoAnchorStyles.Left) | MonoAnchorStyles.Right;
			this.uteName.Location = new System.Drawing.Point(175, 13);
			this.uteName.Name = "uteName";
			this.uteName.Size = new System.Drawing.Size(454, 21);
			this.uteName.TabIndex = 23;
			// 
			// ultraTabPageControl3
			// 
			this.ultraTabPageControl3.Controls.Add(this.ultraLabel3);
			this.ultraTabPageControl3.Controls.Add(this.ultraGroupBox1);
			this.ultraTabPageControl3.Controls.Add(this.ubRemoveTrigger);
			this.ultraTabPageControl3.Controls.Add(this.ubChangeTrigger);
			this.ultraTabPageControl3.Controls.Add(this.ubCreateTrigger);
			this.ultraTabPageControl3.Controls.Add(this.ugTriggerList);
			this.ultraTabPageControl3.Controls.Add(this.ultraLabel1);
			this.ultraTabPageControl3.Location = new System.Drawing.Point(1, 23);
			this.ultraTabPageControl3.Name = "ultraTabPageControl3";
			this.ultraTabPageControl3.Size = new System.Drawing.Size(641, 337);
			// 
			// ultraLabel3
			// 
			this.ultraLabel3.Anchor = (MonoAnchorStyles.Bottom | MonoAnchorStyles.Left);
			this.ultraLabel3.ForeColor = System.Drawing.Color.Gray;
			this.ultraLabel3.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel3.Location = new System.Drawing.Point(11, 280);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(618, 23);
			this.ultraLabel3.TabIndex = 11;
			this.ultraLabel3.Text = "* Наследованные триггеры обозначаются красным цветом";
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Anchor = (MonoAnchorStyles.Top | MonoAnchorStyles.Left) | MonoAnchorStyles.Right;
			this.ultraGroupBox1.BackColor = System.Drawing.Color.Transparent;
			this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
			this.ultraGroupBox1.Controls.Add(this.uceAllowTriggerInheritance);
			this.ultraGroupBox1.Location = new System.Drawing.Point(11, 39);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(618, 63);
			this.ultraGroupBox1.TabIndex = 10;
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel2.ForeColor = System.Drawing.Color.Gray;
			this.ultraLabel2.Location = new System.Drawing.Point(26, 26);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(586, 49);
			this.ultraLabel2.TabIndex = 13;
			this.ultraLabel2.Text = "Включение этой опции позволяет наследовать триггеры от родительских категорий и создавать собственные. Указанные триггеры будут объединены с триггерами задач, созданных в категории.";
			// 
			// uceAllowTriggerInheritance
			// 
			this.uceAllowTriggerInheritance.BackColor = System.Drawing.Color.Transparent;
			this.uceAllowTriggerInheritance.BackColorInternal = System.Drawing.Color.Transparent;
			this.uceAllowTriggerInheritance.Checked = true;
			this.uceAllowTriggerInheritance.CheckState = Allabex.Core.MonoControls.CheckState.Checked;
			this.uceAllowTriggerInheritance.Location = new System.Drawing.Point(9, 3);
			this.uceAllowTriggerInheritance.Name = "uceAllowTriggerInheritance";
			this.uceAllowTriggerInheritance.Size = new System.Drawing.Size(603, 20);
			this.uceAllowTriggerInheritance.TabIndex = 12;
			this.uceAllowTriggerInheritance.Text = "Разрешить создание триггеров для категории";
			this.uceAllowTriggerInheritance.CheckedChanged += new System.EventHandler(this.uceAllowTriggerInheritance_CheckedChanged);
			// 
			// ubRemoveTrigger
			// 
			this.ubRemoveTrigger.Anchor = (MonoAnchorStyles.Bottom | MonoAnchorStyles.Left);
			this.ubRemoveTrigger.Location = new System.Drawing.Point(173, 303);
			this.ubRemoveTrigger.Name = "ubRemoveTrigger";
			this.ubRemoveTrigger.Size = new System.Drawing.Size(75, 23);
			this.ubRemoveTrigger.TabIndex = 9;
			this.ubRemoveTrigger.Text = "Удалить";
			this.ubRemoveTrigger.Click += new System.EventHandler(this.ubRemoveTrigger_Click);
			// 
			// ubChangeTrigger
			// 
			this.ubChangeTrigger.Anchor = (MonoAnchorStyles.Bottom | MonoAnchorStyles.Left);
			this.ubChangeTrigger.Location = new System.Drawing.Point(92, 303);
			this.ubChangeTrigger.Name = "ubChangeTrigger";
			this.ubChangeTrigger.Size = new System.Drawing.Size(75, 23);
			this.ubChangeTrigger.TabIndex = 8;
			this.ubChangeTrigger.Text = "Изменить";
			this.ubChangeTrigger.Click += new System.EventHandler(this.ubChangeTrigger_Click);
			// 
			// ubCreateTrigger
			// 
			this.ubCreateTrigger.Anchor = (MonoAnchorStyles.Bottom | MonoAnchorStyles.Left);
			this.ubCreateTrigger.Location = new System.Drawing.Point(11, 303);
			this.ubCreateTrigger.Name = "ubCreateTrigger";
			this.ubCreateTrigger.Size = new System.Drawing.Size(75, 23);
			this.ubCreateTrigger.TabIndex = 7;
			this.ubCreateTrigger.Text = "Создать";
			this.ubCreateTrigger.Click += new System.EventHandler(this.ubCreateTrigger_Click);
			// 
			// ugTriggerList
			// 
			this.ugTriggerList.Anchor = (MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left) | MonoAnchorStyles.Right;
			this.ugTriggerList.Location = new System.Drawing.Point(11, 108);
			this.ugTriggerList.Name = "ugTriggerList";
			this.ugTriggerList.Size = new System.Drawing.Size(618, 166);
			this.ugTriggerList.TabIndex = 6;
			this.ugTriggerList.Text = "ultraGrid1";
			this.ugTriggerList.DoubleClickRow += new MonoDoubleClickRowEventHandler(this.ugTriggerList_DoubleClickRow);
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel1.Location = new System.Drawing.Point(11, 17);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(591, 23);
			this.ultraLabel1.TabIndex = 5;
			this.ultraLabel1.Text = "Триггер позволяет указать условия запуска задач в категории";
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 23);
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			this.ultraTabPageControl2.Size = new System.Drawing.Size(613, 328);
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.utbOK);
			this.ksPanel1.Controls.Add(this.utbCancel);
			this.ksPanel1.Controls.Add(this.ultraTabControl1);
			this.ksPanel1.Dock = MonoDockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(669, 416);
			this.ksPanel1.TabIndex = 0;
			// 
			// utbOK
			// 
			this.utbOK.Anchor = (MonoAnchorStyles.Bottom | MonoAnchorStyles.Right);
			this.utbOK.Location = new System.Drawing.Point(501, 381);
			this.utbOK.Name = "utbOK";
			this.utbOK.Size = new System.Drawing.Size(75, 23);
			this.utbOK.TabIndex = 13;
			this.utbOK.Text = "ОК";
			this.utbOK.Click += new System.EventHandler(this.utbOK_Click);
			// 
			// utbCancel
			// 
			this.utbCancel.Anchor = (MonoAnchorStyles.Bottom | MonoAnchorStyles.Right);
			this.utbCancel.DialogResult = MonoDialogResult.Cancel;
			this.utbCancel.Location = new System.Drawing.Point(582, 381);
			this.utbCancel.Name = "utbCancel";
			this.utbCancel.Size = new System.Drawing.Size(75, 23);
			this.utbCancel.TabIndex = 14;
			this.utbCancel.Text = "Отмена";
			// 
			// ultraTabControl1
			// 
			this.ultraTabControl1.Anchor = (MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left) | MonoAnchorStyles.Right;
			this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
			this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
			this.ultraTabControl1.Location = new System.Drawing.Point(12, 12);
			this.ultraTabControl1.Name = "ultraTabControl1";
			this.ultraTabControl1.Size = new System.Drawing.Size(645, 363);
			this.ultraTabControl1.TabIndex = 12;
			utMain.Key = "General";
			utMain.TabPage = this.ultraTabPageControl1;
			utMain.Text = "Общие";
			tabTriggers.Key = "Triggers";
			tabTriggers.TabPage = this.ultraTabPageControl3;
			tabTriggers.Text = "Триггеры";
			this.ultraTabControl1.Tabs.AddRange(new MonoWinTabControl.MonoTab[] {
            utMain,
            tabTriggers});
			// 
			// CategoryWizardViewUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
			this.Caption = "CategoryWizardViewUI";
			this.Size = new System.Drawing.Size(669, 416);
			this.Controls.Add(this.ksPanel1);
			this.Name = "CategoryWizardViewUI";
			this.ShowInTaskbar = false;
			this.Text = "CategoryWizardViewUI";
		}
		#endregion
	}
}
