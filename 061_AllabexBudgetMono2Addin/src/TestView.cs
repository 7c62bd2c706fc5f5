/*
 * Builds a test form from a panel of editors and a toolbar manager with four dock areas. The
 * constructor calls InitializeComponents, which does the following in order: it creates the
 * manager and the dock areas, and fills the panel with three combo editors, a text editor, a
 * button, two numeric up-downs and a check editor. It then adds the panel and the dock areas to
 * the form. The check editor is bound two-way to the Checked property of a TestChecked instance
 * kept in the tc field. Draw adds nothing to the base drawing.
 */
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Budget.Mono2.Addin
{
	public class TestView : MainNestedFormView, ITestView
	{
		/// <summary>
		/// Data source for the check editor's "Checked" binding, created and set to true inside
		/// InitializeComponents.
		/// </summary>
		private TestChecked tc;
		
		private MonoPanel m_panel;
		private MonoComboEditor m_combo1;
		private MonoComboEditor m_combo2;
		private MonoComboEditor m_combo3;
		private MonoTextEditor m_te;
		private MonoButton m_button;
		private MonoNumericUpDown m_nud1;
		private MonoNumericUpDown m_nud2;
		private MonoCheckEditor m_mce;
		public TestView()
		{
			// Every control field stays null until this call, so nothing may touch them earlier.
			InitializeComponents ();
		}
		/// <summary>
		/// Single manager shared by all four dock areas through their ToolbarsManager property; it
		/// also owns ultraToolbar1.
		/// </summary>
		private Allabex.Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DocumentEditViewUI1_Toolbars_Dock_Area_Left;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DocumentEditViewUI1_Toolbars_Dock_Area_Right;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DocumentEditViewUI1_Toolbars_Dock_Area_Top;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DocumentEditViewUI1_Toolbars_Dock_Area_Bottom;
		private Allabex.Core.MonoControls.ToolBar.Toolbar ultraToolbar1;
		
		private void InitializeComponents()
		{
			// The manager is created first because each dock area below is pointed at it.
			this.ultraToolbarsManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager();
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Left.Name = "_DocumentEditViewUI1_Toolbars_Dock_Area_Left";
			// The left area is the only one given an explicit location and size, zero wide and 526
			// high at the origin.
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 526);
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
			
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Right.Name = "_DocumentEditViewUI1_Toolbars_Dock_Area_Right";

			this._DocumentEditViewUI1_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
			
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Top.Name = "_DocumentEditViewUI1_Toolbars_Dock_Area_Top";
			
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
			
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._DocumentEditViewUI1_Toolbars_Dock_Area_Bottom.Name = "_DocumentEditViewUI1_Toolbars_Dock_Area_Bottom";

			this._DocumentEditViewUI1_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
			
			// Filled panel with drops allowed; the DragOver and DragEnter handlers below are
			// attached to it.
			this.m_panel = new MonoPanel { Dock = MonoDockStyle.Fill, BackColor = Color.LightGray};
			
			this.m_panel.AllowDrop = true;
			this.m_panel.DragOver += m_panel_DragOver;
			this.m_panel.DragEnter += m_panel_DragEnter;
			
			// Combos sit at x=5 in rows 30 px apart (y=30, 60, 90); anchored left and right, so
			// their width follows the panel's width.
			this.m_combo1 = new MonoComboEditor { Size = new Size(100, 25),Location = new Point(5, 30), Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right };
			this.m_combo2 = new MonoComboEditor { Size = new Size(100, 25),Location = new Point(5, 60), Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right };
			this.m_combo3 = new MonoComboEditor { Size = new Size(100, 25),Location = new Point(5, 90), Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right };
			
			// Value list of 100 entries with keys 0 to 99, each shown as a fixed prefix plus its
			// key, e.g. key 7 shows the prefix followed by "7". Only m_combo1 receives it;
			// m_combo2 and m_combo3 get no list here.
			var bindItems = new MonoValueList();
			for (int i = 0; i < 100; i++)
			{
			bindItems.ValueListItems.Add(i, "строка " + i);
			}
			m_combo1.MonoValueList = bindItems;
			
			
			// The 30 px row spacing continues: text editor at y=120, button 150, numeric up-downs
			// 180, check editor 210.
			this.m_te = new MonoTextEditor { Size = new Size(120, 25),Location = new Point(5, 120), Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right, Text = "Текстовое поле"};
			
			this.m_button = new MonoButton {Size = new Size(80, 25), Location = new Point(5, 150), Text = "Text", Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right, AllowDrag = true};
			
			this.m_nud1 = new MonoNumericUpDown { Size = new Size(50, 25),Location = new Point(5, 180)};
			// Placed on the same row as m_nud1, which spans x=5 to 55, leaving a 5 px gap.
			this.m_nud2 = new MonoNumericUpDown { Size = new Size(50, 25),Location = new Point(60, 180)};
			
			this.m_mce = new MonoCheckEditor{Text = "Флаг", AutoSize = true, Location = new Point(5, 210), AllowDrag = true};
			// tc.Checked is set before the binding is added, so the value is already in place when
			// the binding links the editor to it.
			tc = new TestChecked();
			tc.Checked = true;
			MonoBinding checkedBinding = this.m_mce.DataBindings.Add("Checked", tc , "Checked");
			// OnPropertyChanged writes each change of the editor back to tc.Checked as soon as it
			// happens.
			checkedBinding.DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
			
			this.m_panel.Controls.Add(m_combo1);
			this.m_panel.Controls.Add(m_combo2);
			this.m_panel.Controls.Add(m_combo3);
			
			this.m_panel.Controls.Add(m_te);

			this.m_panel.Controls.Add(m_button);

			this.m_panel.Controls.Add(m_nud1);
			this.m_panel.Controls.Add(m_nud2);
			
			this.m_panel.Controls.Add(m_mce);			
			
			// Toolbar named "toolbar" registered with the manager; no tools are added to it here.
			this.ultraToolbar1 = new Toolbar("toolbar");
			this.ultraToolbarsManager.Toolbars.Add(ultraToolbar1);

			this.Controls.Add(this.m_panel);
			
			
			this.Controls.Add(this._DocumentEditViewUI1_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._DocumentEditViewUI1_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._DocumentEditViewUI1_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._DocumentEditViewUI1_Toolbars_Dock_Area_Bottom);
			// Opens at 640×480, centred on screen, with a resizable border.
			this.Size = new Size(640, 480);
			this.StartPosition = MonoFormStartPosition.CenterScreen;
			
			
			this.FormBorderStyle = MonoFormBorderStyle.Sizable;
		}
		
		void m_panel_DragEnter(object sender, Core.MonoControls.MonoDragEventArgs e)
		{
		}
		
		void m_panel_DragOver(object sender, Core.MonoControls.MonoDragEventArgs e)
		{
		}
		
		/// <summary>
		/// Passes the view state straight to the base implementation.
		/// </summary>
		public override void Draw(IViewState viewState)
		{
			base.Draw(viewState);
		}

	}
	

}
