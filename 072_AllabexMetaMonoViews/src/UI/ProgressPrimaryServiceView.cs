/*
 * A progress form for saving a list of report files, with buttons to save, skip, retry or cancel
 * when a step fails. Callers first call Prepare or StartSaving with the files, which reset the
 * labels and sum the file sizes into the totals line. ShowError stores the failing sync state and
 * shows Skip and Retry. Each button handler, and closing the form, reads that stored state, clears
 * it and passes it once to the Save, Skipped, Retried or Canceled event. The caption of btnSkip
 * also works as a mode flag that StartSaving() switches on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainObjects.ReportManager;
using Allabex.Core.IO;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ProgressBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.ResourceProvider;

namespace Allabex.Meta.MonoViews.UI
{
	public class ProgressPrimaryServiceView : BaseDocumentEditView, IProgressPrimaryServiceView
	{
		#region Внешние поля
		/// <summary>
		/// StartSaving() matches btnSkip.Text against these two constants, so the captions must
		/// stay distinct, and changing one changes which branch runs.
		/// </summary>
		private const string SaveText = "Сохранить";
		private const string SkipText = "Пропустить";
		#endregion

		#region Внутренние поля
		/// <summary>
		/// Holds the state from the last ShowError. Each consumer reads it and then sets it to
		/// null, so a second click or a close gets null unless a new error arrives.
		/// </summary>
		private DocumentSyncState m_syncState;
		long m_filesSize = 0;
		#endregion

		public ProgressPrimaryServiceView()
		{
			InitializeComponent();
			Initialize();
		}

		protected override void OnShown(EventArgs e)
		{
			FormUtils.SetPlatformSpecificFont(this);
			base.OnShown(e);
		}

		/// <summary>
		/// Подготовка к сохранению
		/// </summary>
		/// <param Name="items">сохраняемые файлы</param>
		public void Prepare(List<PrimaryServiceReportArguments> items)
		{
			// items may be null, as when Archive calls this. In that case only the labels and
			// buttons reset, and the bar maximum and totals line keep their old values.
			m_filesSize = 0;
			ultraLabelCurrent.Text = "Сохранено: ---";
			ultraLabelError.Text = string.Empty;
			ultraLabelStop.Text = string.Empty;
			btnSkip.Text = SaveText;
			btnSkip.Visible = false;
			btnRetry.Visible = false;
			btnCancel.Enabled = false;

			if(items != null)
			{
				// Each file gets 100 units of the bar, so 3 files give a maximum of 300.
				ultraProgressBar1.Maximum = items.Count * 100;
				foreach (PrimaryServiceReportArguments item in items)
				{
					// Any exception while reading a size is swallowed, so that file adds 0 bytes
					// to the total.
					try
					{
						m_filesSize += item.FileInfo.Size;
					}
					catch
					{
					}
				}
				ultraLabelAll.Text = string.Format("Всего: {0},   {1}", Utils.GetNumber("файл", items.Count), m_filesSize.ToHumanString());
			}
		}

		/// <summary>
		/// Unlike Prepare, items is used without a null check, and Cancel is enabled here so the
		/// run can be stopped.
		/// </summary>
		public void StartSaving(List<PrimaryServiceReportArguments> items)
		{
			m_filesSize = 0;
			foreach (PrimaryServiceReportArguments item in items)
			{
				try
				{
					m_filesSize += item.FileInfo.Size;
				}
				catch
				{
				}
			}
			ultraLabelAll.Text = string.Format("Всего: {0},   {1}", Utils.GetNumber("файл", items.Count), m_filesSize.ToHumanString());
			ultraLabelCurrent.Text = "Сохранено: ---";
			ultraLabelError.Text = string.Empty;
			ultraLabelStop.Text = string.Empty;
			ultraProgressBar1.Maximum = items.Count * 100;
			btnRetry.Visible = false;
			btnCancel.Enabled = true;
		}

		public void StopSaving(bool success)
		{
			ultraLabelError.Text = string.Empty;
			ultraLabelFile.Text = string.Empty;
			ultraLabelStop.Text = success ? "Сохранение завершено" : "Сохранение остановлено";
			btnCancel.Text = "Закрыть";
			btnSkip.Visible = false;
			btnRetry.Visible = false;
			ultraProgressBar1.Visible = false;
			// Only a successful stop closes the form. Otherwise it stays open with the Cancel
			// button relabelled, waiting for the user.
			if (success)
				Close();
		}

		public void SaveProgress(int progressPercentage, PrimaryServiceProgressInfo userState)
		{}

		public void ShowError(DocumentSyncState state)
		{
			m_syncState = state;
			btnSkip.Visible = true;
			btnRetry.Visible = true;
			ultraLabelSpeed.Visible = false;
			ultraProgressBar1.Visible = false;
			ultraLabelError.Text = state.Message;
			// An exception takes precedence over the HTML protocol. If both are null, the message
			// is shown only in the red label.
			if (state.Exception != null)
			{
				ErrorHelper.ShowAndLogError(state.Message, state.Exception);
			}
			else if (state.HtmlResult != null)
			{
				ShowModalProtocol(state.Message, state.HtmlResult, false);
			}
		}
		/// <summary>
		/// Кнопка "Сохранить" / "Пропустить"
		/// </summary>
		/// <param Name="sender"></param>
		/// <param Name="e"></param>
		void btnSkip_Click(object sender, EventArgs e)
		{
			StartSaving();
		}

		public void StartSaving()
		{
			DocumentSyncState state = m_syncState;
			m_syncState = null;
			// With the save caption, this branch hides the buttons, switches the caption to skip
			// and raises Save. After that, every click of the same button goes to the skip branch,
			// which raises Skipped and clears the error display.
			switch (btnSkip.Text)
			{
				case SaveText:
					ultraProgressBar1.Visible = false;
					ultraLabelFile.Text = "Подготовка к сохранению...";
					ultraLabelSpeed.Text = "- МБ/сек";
					ultraProgressBar1.Text = string.Empty;
					btnRetry.Visible = false;
					btnSkip.Visible = false;
					btnSkip.Text = SkipText;
					btnCancel.Enabled = true;
					if (Save != null)
					{
						// When no object code is set, it is filled in before Save is raised, so
						// handlers see a value.
						if (OutcomeInfo.ObjectCode == null)
							OutcomeInfo.ObjectCode = "REPORT_EDS";
						Save(this, new ImagesEventArgs(state));
					}
					break;
				case SkipText:
					if (Skipped != null)
						Skipped(this, new ImagesEventArgs(state));
					Continue();
					break;
			}
		}

		/// <summary>
		/// Кнопка "Отменить"
		/// </summary>
		/// <param Name="sender"></param>
		/// <param Name="e"></param>
		void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// Кнопка "Повторить"
		/// </summary>
		/// <param Name="sender"></param>
		/// <param Name="e"></param>
		void btnRetry_Click(object sender, EventArgs e)
		{

			// The state is taken and cleared before Retried is raised, so it is handed on only
			// once.
			DocumentSyncState state = m_syncState;
			m_syncState = null;
			if (Retried != null)
				Retried(this, new ImagesEventArgs(state));
			Continue();
		}

		void Initialize()
		{
			Icon = ResourceProvider.LoadIconFromImage("allabex");

			ultraLabelAll.Text = "Всего: ";
			ultraLabelCurrent.Text = "Сохранено: ";
			ultraLabelError.Text = string.Empty;
			ultraLabelStop.Text = string.Empty;
			// метка появляется вместо ошибки, поэтому занимает её место
			ultraLabelStop.Top = ultraLabelError.Top;
			ultraLabelFile.Text = string.Empty;
			ultraLabelSpeed.Text = string.Empty;
			ultraProgressBar1.Text = string.Empty;
			ultraProgressBar1.Visible = false;
			btnSkip.Visible = false;
			btnRetry.Visible = false;
			btnCancel.Enabled = false;
			btnSkip.Text = SaveText;

			// Records the panel height as laid out by InitializeComponent. HeightProgressPanel
			// returns this value.
			m_heightProgressPanel = ksPanel1.Size.Height;
		}
		int m_heightProgressPanel;
		public int HeightProgressPanel
		{
			get
			{
				return m_heightProgressPanel;
			}
		}

		/// <summary>
		/// Hides the error line and the Skip and Retry buttons until the next ShowError.
		/// </summary>
		private void Continue()
		{
			ultraLabelError.Text = string.Empty;
			btnSkip.Visible = false;
			btnRetry.Visible = false;
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Every close raises Canceled: the Cancel button, a successful StopSaving, or closing
			// the window. After a normal finish, the stored state is usually null.
			DocumentSyncState state = m_syncState;
			m_syncState = null;
			if (Canceled != null)
				Canceled(this, new ImagesEventArgs(state));
			base.OnClosing(e);
		}

		/// <summary>
		/// Событие: Сохраненить документы в архиве
		/// </summary>
		public event ViewEventHandler<IProgressPrimaryServiceView, ImagesEventArgs> Save;
		protected string m_comment;
		/// <summary>
		/// Архивирование документов
		/// </summary>
		public void Archive()
		{
			// Reuses the null path of Prepare to reset the form, then shows the archiving text
			// with no bar.
			Prepare(null);
			ultraLabelFile.Text = "Архивирование файлов...";
			ultraProgressBar1.Visible = false;
		}
		/// <summary>
		/// Событие: Пропустить документ
		/// </summary>
		public event ViewEventHandler<IProgressPrimaryServiceView, ImagesEventArgs> Skipped;
		/// <summary>
		/// Событие: Повторить сохранение
		/// </summary>
		public event ViewEventHandler<IProgressPrimaryServiceView, ImagesEventArgs> Retried;
		/// <summary>
		/// Событие: Отменить сохранение всех документов
		/// </summary>
		public event ViewEventHandler<IProgressPrimaryServiceView, ImagesEventArgs> Canceled;

		protected override void Dispose(bool disposing)
		{
			// components is never assigned by InitializeComponent, so only the base disposal does
			// work here.
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.ksPanel1 = new KSPanel();
			this.ultraLabelAll = new MonoLabel();
			this.btnRetry = new MonoButton();
			this.ultraLabelSpeed = new MonoLabel();
			this.ultraLabelError = new MonoLabel();
			this.btnCancel = new MonoButton();
			this.ultraLabelFile = new MonoLabel();
			this.ultraLabelStop = new MonoLabel();
			this.ultraLabelCurrent = new MonoLabel();
			this.btnSkip = new MonoButton();
			this.ultraProgressBar1 = new MonoProgressBar();
			this.ksPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.ultraLabelAll);
			this.ksPanel1.Controls.Add(this.btnRetry);
			this.ksPanel1.Controls.Add(this.ultraLabelSpeed);
			this.ksPanel1.Controls.Add(this.ultraLabelError);
			this.ksPanel1.Controls.Add(this.btnCancel);
			this.ksPanel1.Controls.Add(this.ultraLabelFile);
			this.ksPanel1.Controls.Add(this.ultraLabelStop);
			this.ksPanel1.Controls.Add(this.ultraLabelCurrent);
			this.ksPanel1.Controls.Add(this.btnSkip);
			this.ksPanel1.Controls.Add(this.ultraProgressBar1);
			this.ksPanel1.Dock = MonoDockStyle.Bottom;
			this.ksPanel1.Location = new System.Drawing.Point(0, 116);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(514, 129);
			this.ksPanel1.TabIndex = 13;
			// 
			// ultraLabelAll
			// 
			this.ultraLabelAll.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabelAll.AutoSize = true;
			this.ultraLabelAll.Location = new System.Drawing.Point(12, 6);
			this.ultraLabelAll.Name = "ultraLabelAll";
			this.ultraLabelAll.Size = new System.Drawing.Size(214, 14);
			this.ultraLabelAll.TabIndex = 2;
			this.ultraLabelAll.Text = "Всего: 4 документа (3 файла,   12,4 Мб)";
			// 
			// btnRetry
			// 
			this.btnRetry.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
			this.btnRetry.Location = new System.Drawing.Point(235, 94);
			this.btnRetry.Name = "btnRetry";
			this.btnRetry.Size = new System.Drawing.Size(85, 23);
			this.btnRetry.TabIndex = 1;
			this.btnRetry.Text = "Повторить";
			this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
			// 
			// ultraLabelSpeed
			// 
			this.ultraLabelSpeed.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
			this.ultraLabelSpeed.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabelSpeed.AutoSize = true;
			this.ultraLabelSpeed.Location = new System.Drawing.Point(417, 70);
			this.ultraLabelSpeed.Name = "ultraLabelSpeed";
			this.ultraLabelSpeed.Size = new System.Drawing.Size(60, 14);
			this.ultraLabelSpeed.TabIndex = 5;
			this.ultraLabelSpeed.Text = "1,7 МБ/сек";
			// 
			// ultraLabelError
			// 
			this.ultraLabelError.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabelError.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
			this.ultraLabelError.AutoSize = true;
			this.ultraLabelError.Location = new System.Drawing.Point(12, 95);
			this.ultraLabelError.Name = "ultraLabelError";
			this.ultraLabelError.Size = new System.Drawing.Size(186, 14);
			this.ultraLabelError.TabIndex = 6;
			this.ultraLabelError.Text = "Ошибка при подписывании файла";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
			this.btnCancel.Location = new System.Drawing.Point(417, 94);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(85, 23);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Отменить";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ultraLabelFile
			// 
			this.ultraLabelFile.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabelFile.ForeColor = System.Drawing.Color.DarkBlue;
			this.ultraLabelFile.AutoSize = true;
			this.ultraLabelFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.ultraLabelFile.Location = new System.Drawing.Point(12, 46);
			this.ultraLabelFile.Name = "ultraLabelFile";
			this.ultraLabelFile.Size = new System.Drawing.Size(267, 14);
			this.ultraLabelFile.TabIndex = 3;
			this.ultraLabelFile.Text = "Infragistics2.Win.UltraWinListView.v10.3.dll (1,7 Мб)";
			// 
			// ultraLabelStop
			// 
			this.ultraLabelStop.ForeColor = System.Drawing.Color.Green;
			this.ultraLabelStop.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabelStop.AutoSize = true;
			this.ultraLabelStop.Location = new System.Drawing.Point(12, 102);
			this.ultraLabelStop.Name = "ultraLabelStop";
			this.ultraLabelStop.Size = new System.Drawing.Size(130, 14);
			this.ultraLabelStop.TabIndex = 10;
			this.ultraLabelStop.Text = "Сохранение завершено";
			// 
			// ultraLabelCurrent
			// 
			this.ultraLabelCurrent.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabelCurrent.AutoSize = true;
			this.ultraLabelCurrent.Location = new System.Drawing.Point(12, 26);
			this.ultraLabelCurrent.Name = "ultraLabelCurrent";
			this.ultraLabelCurrent.Size = new System.Drawing.Size(235, 14);
			this.ultraLabelCurrent.TabIndex = 4;
			this.ultraLabelCurrent.Text = "Сохранено: 3 документа (2 файла,   5,7 Мб)";
			// 
			// btnSkip
			// 
			this.btnSkip.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
			this.btnSkip.Location = new System.Drawing.Point(326, 94);
			this.btnSkip.Name = "btnSkip";
			this.btnSkip.Size = new System.Drawing.Size(85, 23);
			this.btnSkip.TabIndex = 7;
			this.btnSkip.Text = SaveText;
			this.btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
			// 
			// ultraProgressBar1
			// 
			this.ultraProgressBar1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.ultraProgressBar1.Location = new System.Drawing.Point(12, 66);
			this.ultraProgressBar1.Name = "ultraProgressBar1";
			this.ultraProgressBar1.Size = new System.Drawing.Size(399, 23);
			this.ultraProgressBar1.Step = 1;
			this.ultraProgressBar1.TabIndex = 13;
			this.ultraProgressBar1.Text = "Оставшееся время: 12 сек.";
			this.ultraProgressBar1.Value = 52;
			// 
			// ProgressPrimaryServiceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Caption = "ProgressPrimaryServiceView";
			this.Size = new System.Drawing.Size(514, 245);
			this.Controls.Add(this.ksPanel1);
			this.Name = "ProgressPrimaryServiceView";
			this.Text = "ProgressPrimaryServiceView";
			this.ksPanel1.ResumeLayout(false);
			this.ksPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		private KSPanel ksPanel1;
		private MonoLabel ultraLabelAll;
		private MonoButton btnRetry;
		private MonoLabel ultraLabelSpeed;
		private MonoLabel ultraLabelError;
		private MonoButton btnCancel;
		private MonoLabel ultraLabelFile;
		private MonoLabel ultraLabelStop;
		private MonoLabel ultraLabelCurrent;
		private MonoButton btnSkip;
		private MonoProgressBar ultraProgressBar1;

#endregion
	}
}
