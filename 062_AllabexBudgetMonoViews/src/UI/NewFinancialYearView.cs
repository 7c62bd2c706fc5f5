/*
 * Dialog for preparing the database for a new financial year. On load it offers three years after
 * the year in the outcome identifier, and Draw replaces the five document checkbox captions with
 * values from the outcome data. A master checkbox switches all five document boxes together. OK
 * asks for confirmation twice, packs the checked document boxes into a bit mask and raises Execute
 * with the chosen year and mask; Cancel closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Events;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Core.ResourceProvider;
using RelationalOutcome = Allabex.Core.Data.RelationalOutcome;
namespace Allabex.Budget.MonoViews.UI
{

	/// <summary>
	/// Представление окна "Подготовка БД к новому финансовому году" 
	/// </summary>
	public class NewFinancialYearView : NestedFormView, INewFinancialYearView
	{
		/// <summary>
		/// Событие вызывается при выполнении отмеченных действий
		/// </summary>
		public event ViewEventHandler<INewFinancialYearView, NewFinancialYearEventArgs> Execute;

		private IContainer components = null;		

    public NewFinancialYearView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Построение представления
		/// </summary>
		public override void Draw(IViewState viewState)
		{
			// The outcome must be a RelationalOutcome, or the cast throws. Captions change only
			// when the first table has at least one row.
			RelationalOutcome viewData = (RelationalOutcome)this.OutcomeInfo.Outcome;
			if (viewData.Data != null && viewData.Data.Tables.Count > 0 && viewData.Data.Tables[0].Rows.Count > 0)
			{
				// Rows map to checkboxes by position: row 0 captions ultraCheckEditor3, row 1
				// ultraCheckEditor4, and so on. With fewer than five rows, the remaining boxes
				// keep their designer captions.
				List<MonoCheckEditor> checked_ = new List<MonoCheckEditor> { ultraCheckEditor3, ultraCheckEditor4, ultraCheckEditor5, ultraCheckEditor6, ultraCheckEditor7 };

				for (int i = 0; i < viewData.Data.Tables[0].Rows.Count; i++)
				{
					checked_[i].Text = viewData.Data.Tables[0].Rows[i][0].ToString();
				}
			}
			// Base drawing runs after the captions are set, whether or not any rows were found.
			base.Draw(viewState);
		}

		private void NewFinancialYearView_Load(object sender, EventArgs e)
		{
			Icon = ResourceProvider.LoadIconFromImage("allabex");

			FormUtils.SetPlatformSpecificFont(this);

			// The designer checks this box and it is disabled here, so the user cannot uncheck it.
			// Its state is not read when Execute is raised.
			ultraCheckEditor1.Enabled = false;

			// The identifier must be a NewFinancialYearIdentifier. For year Y the list holds Y+1,
			// Y+2 and Y+3, with Y+1 preselected.
			int selectedYear = ((Budget.DomainObjects.OutcomeIdentifiers.NewFinancialYearIdentifier)OutcomeInfo.OutcomeIdentifier).Year;
			ultraComboEditor1.Value = selectedYear + 1;
			ultraComboEditor1.DataSource = new List<int> { selectedYear + 1, selectedYear + 2, selectedYear + 3 };
		}

		private void ultraButton1_Click(object sender, EventArgs e)
		{
			// Two Yes/No prompts in a row. A No at either one returns without raising Execute.
			var result = ChooseBox.Show("Вы действительно хитите выполнить отмечанные действия?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question);

			if (result == ChooseBoxDialogResult.No)
				return;

			result = ChooseBox.Show("Вы уверены?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question);

			if (result == ChooseBoxDialogResult.No)
				return;
			
			// Each document box adds its own power of two: boxes 3 to 7 add 1, 2, 4, 8 and 16, so
			// the mask ranges from 0 to 31. For example, boxes 3 and 5 checked give 1+4=5. With
			// nothing checked the mask is 0 and Execute is still raised.
			int i = 0;

			if (ultraCheckEditor3.Checked)
				i += 1;

			if (ultraCheckEditor4.Checked)
				i += 2;

			if (ultraCheckEditor5.Checked)
				i += 4;

			if (ultraCheckEditor6.Checked)
				i += 8;

			if (ultraCheckEditor7.Checked)
				i += 16;

			// The event fires only if a handler is attached. The year comes from converting the
			// combo's current value to an int.
			if(Execute != null)
			  Execute(this, new NewFinancialYearEventArgs { Year = Convert.ToInt32(ultraComboEditor1.Value), SelectedDocs = i });
		}

		/// <summary>
		/// Показ протокола выполнения
		/// </summary>
		public void ShowProtocol(HtmlResult htmlResult)
		{
		}

		private void ultraButton2_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ultraCheckEditor2_CheckedChanged(object sender, System.EventArgs e)
		{
			// The master box copies its own state to all five document boxes, so unchecking it
			// clears any boxes checked one by one.
			if (((MonoCheckEditor)sender).Checked)
			{
				ultraCheckEditor3.Checked = true;
				ultraCheckEditor4.Checked = true;
				ultraCheckEditor5.Checked = true;
				ultraCheckEditor6.Checked = true;
				ultraCheckEditor7.Checked = true;
			}
			else
			{
				ultraCheckEditor3.Checked = false;
				ultraCheckEditor4.Checked = false;
				ultraCheckEditor5.Checked = false;
				ultraCheckEditor6.Checked = false;
				ultraCheckEditor7.Checked = false;
			}
		}

		/// <summary>
		/// Disposes the components container, if there is one, before the base form is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
		private Allabex.Core.MonoControls.MonoLabel ultraLabel1;
		private KSLine2 ksLine21;
		private Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor ultraCheckEditor1;
		private Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor ultraCheckEditor4;
		private Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor ultraCheckEditor3;
		private Allabex.Core.MonoControls.MonoLabel ultraLabel3;
		private Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor ultraComboEditor1;
		private Allabex.Core.MonoControls.MonoLabel ultraLabel2;
		private Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor ultraCheckEditor2;
		private Allabex.Core.MonoControls.Misc.MonoButton ultraButton2;
		private Allabex.Core.MonoControls.Misc.MonoButton ultraButton1;
		private KSLine2 ksLine22;
		private Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor ultraCheckEditor7;
		private Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor ultraCheckEditor6;
		private Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor ultraCheckEditor5;

		/// <summary>
		/// Creates, positions and captions every control, and wires the OK and Cancel clicks, the
		/// master checkbox's CheckedChanged and the form's Load handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.ultraButton2 = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.ultraButton1 = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.ksLine22 = new KSLine2();
			this.ultraCheckEditor7 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
			this.ultraCheckEditor6 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
			this.ultraCheckEditor5 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
			this.ultraCheckEditor4 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
			this.ultraCheckEditor3 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
			this.ultraLabel3 = new Allabex.Core.MonoControls.MonoLabel();
			this.ultraComboEditor1 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor();
			this.ultraLabel2 = new Allabex.Core.MonoControls.MonoLabel();
			this.ultraCheckEditor2 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
			this.ksLine21 = new KSLine2();
			this.ultraCheckEditor1 = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
			this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.ultraButton2);
			this.ksPanel1.Controls.Add(this.ultraButton1);
			this.ksPanel1.Controls.Add(this.ksLine22);
			this.ksPanel1.Controls.Add(this.ultraCheckEditor7);
			this.ksPanel1.Controls.Add(this.ultraCheckEditor6);
			this.ksPanel1.Controls.Add(this.ultraCheckEditor5);
			this.ksPanel1.Controls.Add(this.ultraCheckEditor4);
			this.ksPanel1.Controls.Add(this.ultraCheckEditor3);
			this.ksPanel1.Controls.Add(this.ultraLabel3);
			this.ksPanel1.Controls.Add(this.ultraComboEditor1);
			this.ksPanel1.Controls.Add(this.ultraLabel2);
			this.ksPanel1.Controls.Add(this.ultraCheckEditor2);
			this.ksPanel1.Controls.Add(this.ksLine21);
			this.ksPanel1.Controls.Add(this.ultraCheckEditor1);
			this.ksPanel1.Controls.Add(this.ultraLabel1);
			this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(446, 316);
			this.ksPanel1.TabIndex = 0;
			// 
			// ultraButton2
			// 
			this.ultraButton2.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
			this.ultraButton2.Location = new System.Drawing.Point(359, 281);
			this.ultraButton2.Name = "ultraButton2";
			this.ultraButton2.Size = new System.Drawing.Size(75, 23);
			this.ultraButton2.TabIndex = 14;
			this.ultraButton2.Text = "Отмена";
			this.ultraButton2.Click += new System.EventHandler(this.ultraButton2_Click);
			// 
			// ultraButton1
			// 
			this.ultraButton1.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
			this.ultraButton1.Location = new System.Drawing.Point(278, 281);
			this.ultraButton1.Name = "ultraButton1";
			this.ultraButton1.Size = new System.Drawing.Size(75, 23);
			this.ultraButton1.TabIndex = 13;
			this.ultraButton1.Text = "OK";
			this.ultraButton1.Click += new System.EventHandler(this.ultraButton1_Click);
			// 
			// ksLine22  
			//    
			this.ksLine22.AllowEmpty = false;
			this.ksLine22.AltVisible = false;
			this.ksLine22.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
			this.ksLine22.BindingPropertyName = null;
			this.ksLine22.DictionaryEnabled = false;
			this.ksLine22.IsBindable = false;
			this.ksLine22.KSControls = null;
			this.ksLine22.LabelControl = null;
			this.ksLine22.Location = new System.Drawing.Point(15, 268);
			this.ksLine22.Name = "ksLine22";
			this.ksLine22.Orientation = Allabex.Core.MonoControls.MonoOrientation.Horizontal;
			this.ksLine22.OutcomeInfo = null;
			this.ksLine22.ProfileEnabled = false;
			this.ksLine22.ProfileKey = null;
			this.ksLine22.ReadOnly = false;
			this.ksLine22.Schema = null;
			this.ksLine22.Size = new System.Drawing.Size(418, 2);
			this.ksLine22.TabIndex = 12;
			this.ksLine22.TabStop = false;
			// 
			// ultraCheckEditor7
			// 
			this.ultraCheckEditor7.AutoSize = true;
			this.ultraCheckEditor7.Location = new System.Drawing.Point(50, 245);
			this.ultraCheckEditor7.Name = "ultraCheckEditor7";
			this.ultraCheckEditor7.Size = new System.Drawing.Size(243, 17);
			this.ultraCheckEditor7.TabIndex = 11;
			this.ultraCheckEditor7.Text = "Бюджетная роспись (расходы, источники)";
			// 
			// ultraCheckEditor6
			// 
			this.ultraCheckEditor6.AutoSize = true;
			this.ultraCheckEditor6.Location = new System.Drawing.Point(50, 222);
			this.ultraCheckEditor6.Name = "ultraCheckEditor6";
			this.ultraCheckEditor6.Size = new System.Drawing.Size(178, 17);
			this.ultraCheckEditor6.TabIndex = 10;
			this.ultraCheckEditor6.Text = "Бюджетная роспись (доходы)";
			// 
			// ultraCheckEditor5
			// 
			this.ultraCheckEditor5.AutoSize = true;
			this.ultraCheckEditor5.Location = new System.Drawing.Point(50, 199);
			this.ultraCheckEditor5.Name = "ultraCheckEditor5";
			this.ultraCheckEditor5.Size = new System.Drawing.Size(301, 17);
			this.ultraCheckEditor5.TabIndex = 9;
			this.ultraCheckEditor5.Text = "Бюджетная роспись (источники покрытия дефицита)";
			// 
			// ultraCheckEditor4
			// 
			this.ultraCheckEditor4.AutoSize = true;
			this.ultraCheckEditor4.Location = new System.Drawing.Point(50, 176);
			this.ultraCheckEditor4.Name = "ultraCheckEditor4";
			this.ultraCheckEditor4.Size = new System.Drawing.Size(175, 17);
			this.ultraCheckEditor4.TabIndex = 8;
			this.ultraCheckEditor4.Text = "Сводная бюджетная роспись";
			// 
			// ultraCheckEditor3
			// 
			this.ultraCheckEditor3.AutoSize = true;
			this.ultraCheckEditor3.Location = new System.Drawing.Point(50, 153);
			this.ultraCheckEditor3.Name = "ultraCheckEditor3";
			this.ultraCheckEditor3.Size = new System.Drawing.Size(183, 17);
			this.ultraCheckEditor3.TabIndex = 7;
			this.ultraCheckEditor3.Text = "Бюджетная роспись (расходы)";
			// 
			// ultraLabel3
			// 
			this.ultraLabel3.AutoSize = true;
			this.ultraLabel3.BackColor = Color.Transparent;
			this.ultraLabel3.Location = new System.Drawing.Point(32, 133);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(146, 14);
			this.ultraLabel3.TabIndex = 6;
			this.ultraLabel3.Text = "Формируемые документы:";
			// 
			// ultraComboEditor1
			// 
			this.ultraComboEditor1.Location = new System.Drawing.Point(50, 106);
			this.ultraComboEditor1.Name = "ultraComboEditor1";
			this.ultraComboEditor1.Size = new System.Drawing.Size(81, 21);
			this.ultraComboEditor1.TabIndex = 5;
			this.ultraComboEditor1.Text = "2013";
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.AutoSize = true;
			this.ultraLabel2.BackColor = Color.Transparent;
			this.ultraLabel2.Location = new System.Drawing.Point(32, 86);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(265, 14);
			this.ultraLabel2.TabIndex = 4;
			this.ultraLabel2.Text = "Год, на который осуществляется формирование:";
			// 
			// ultraCheckEditor2
			// 
			this.ultraCheckEditor2.AutoSize = true;
			this.ultraCheckEditor2.Location = new System.Drawing.Point(15, 63);
			this.ultraCheckEditor2.Name = "ultraCheckEditor2";
			this.ultraCheckEditor2.Size = new System.Drawing.Size(360, 17);
			this.ultraCheckEditor2.TabIndex = 3;
			this.ultraCheckEditor2.Text = "Формирование данных бюджетных росписей на следующий год";
			this.ultraCheckEditor2.CheckedChanged += new System.EventHandler(this.ultraCheckEditor2_CheckedChanged);
			// 
			// ksLine21
			//    
			this.ksLine21.AllowEmpty = false;
			this.ksLine21.AltVisible = false;
			this.ksLine21.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
			this.ksLine21.BindingPropertyName = null;
			this.ksLine21.DictionaryEnabled = false;
			this.ksLine21.IsBindable = false;
			this.ksLine21.KSControls = null;
			this.ksLine21.LabelControl = null;
			this.ksLine21.Location = new System.Drawing.Point(12, 55);
			this.ksLine21.Name = "ksLine21";
			this.ksLine21.Orientation = Allabex.Core.MonoControls.MonoOrientation.Horizontal;
			this.ksLine21.OutcomeInfo = null;
			this.ksLine21.ProfileEnabled = false;
			this.ksLine21.ProfileKey = null;
			this.ksLine21.ReadOnly = false;
			this.ksLine21.Schema = null;
			this.ksLine21.Size = new System.Drawing.Size(418, 2);
			this.ksLine21.TabIndex = 2;
			this.ksLine21.TabStop = false;
			// 
			// ultraCheckEditor1
			// 
			this.ultraCheckEditor1.AutoSize = true;
			this.ultraCheckEditor1.Checked = true;
			this.ultraCheckEditor1.CheckState = Allabex.Core.MonoControls.CheckState.Checked;
			this.ultraCheckEditor1.Location = new System.Drawing.Point(15, 32);
			this.ultraCheckEditor1.Name = "ultraCheckEditor1";
			this.ultraCheckEditor1.Size = new System.Drawing.Size(180, 17);
			this.ultraCheckEditor1.TabIndex = 1;
			this.ultraCheckEditor1.Text = "Очистка оперативных данных";
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.AutoSize = true;
			this.ultraLabel1.BackColor = Color.Transparent;
			this.ultraLabel1.Location = new System.Drawing.Point(12, 12);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(343, 14);
			this.ultraLabel1.TabIndex = 0;
			this.ultraLabel1.Text = "Выполняемые действия по удалению и формированию данных:";
			// 
			// NewFinancialYearView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
			this.Size = new System.Drawing.Size(446, 316);
			this.Controls.Add(this.ksPanel1);
			this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewFinancialYearView";
			this.ShowInTaskbar = false;
			this.StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.CenterScreen;
			this.Text = "Подготовка БД к новому финансовому году";
			this.Load += new System.EventHandler(this.NewFinancialYearView_Load);

		}
	}
}
