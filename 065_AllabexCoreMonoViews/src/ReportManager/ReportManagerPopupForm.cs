/*
 * Drives a small borderless, topmost popup that tracks one report task. The caller shows it with
 * Show, then feeds each progress ping to UpdateStatus, which picks the icon, message and link
 * label and closes the popup once the task ends. Icons come from a dictionary the caller passes
 * in, and progress animation comes from two image lists stepped by a timer. The shared frame index
 * m_animatedProgressFrame ties UpdateStatus to the timer tick. User clicks on the popup, its link
 * and its title labels all lead to Close, which fades the form out and may change the task's
 * status.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.ReportManager;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.ReportManager.Configuration;
using Allabex.Core.ReportManager.Enumerators;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;

namespace Allabex.Core.MonoViews.ReportManager
{
	public partial class ReportManagerPopupForm : ReportManagerForm
	{
		private bool m_forceClosed;

		public bool ForceClosed
		{
			get
			{
				return this.m_forceClosed;
			}
			private set
			{
				this.m_forceClosed = value;
			}
		}

		/// <summary>
		/// Icons keyed by name, supplied by the creator; SetIcon shows only names found here.
		/// </summary>
		private readonly Dictionary<string, Image> m_icons;

		/// <summary>
		/// Current animation frame. A value of -1 means the next advance lands on frame 0.
		/// </summary>
		private short m_animatedProgressFrame;

		/// <summary>
		/// Re-entrancy guard for UpdateStatus: while it is true, further calls return at once.
		/// </summary>
		private bool m_update;

		private bool m_canceled;

		public ReportManagerPopupForm(ReportTask task, Dictionary<string, Image> icons)
		{
			Task = task;
			m_icons = icons;
			InitializeComponent();
		}

		public bool Canceled
		{
			get
			{
				return this.m_canceled;
			}
			set
			{
				this.m_canceled = value;
			}
		}

		private ReportTask m_task;

		public ReportTask Task
		{
			get
			{
				return this.m_task;
			}
			private set
			{
				this.m_task = value;
			}
		}

		private DateTime m_lastUpdate;

		public DateTime LastUpdate
		{
			get
			{
				return this.m_lastUpdate;
			}
			private set
			{
				this.m_lastUpdate = value;
			}
		}

		public void Show()
		{
			this.Show((MonoScreen)null, null);
		}

		public void Show(MonoScreen screen, int? yPos)
		{
			if (base.Visible)
			{
				return;
			}
			this.CurrentScreen = (screen ?? MonoScreen.PrimaryScreen);
			// A null Tag marks the first show, so mouse handlers are attached and the style is
			// applied only once. The Tag is set to true at the end of the method.
			if (base.Tag == null)
			{
				ksPanelMain.MouseMove += PopupFormMouseMove;
				ksPanelMain.MouseDown += PopupFormMouseDown;
				ksPanelMain.MouseUp += PopupFormMouseUp;
				ksPanelMain.MouseClick += PopupFormMouseClick;
				// Only direct children of ksPanelMain are wired, so the labels inside pnlTitle
				// keep their own handlers. lblLink is skipped so that clicking the link does not
				// also count as a click on the form.
				foreach (MonoControl monoControl in ksPanelMain.Controls)
				{
					if (!(monoControl.Name == "pictCloseButton") && !(monoControl.Name == "lblLink"))
					{
						monoControl.MouseMove += PopupFormMouseMove;
						monoControl.MouseDown += PopupFormMouseDown;
						monoControl.MouseUp += PopupFormMouseUp;
						if (monoControl.GetType() != typeof(MonoButton))
						{
							monoControl.MouseClick += PopupFormMouseClick;
						}
					}
				}
				ApplyStyle(ksPanelMain, pnlTitle, new List<MonoLabel>
				{
					lblMinimize,
					lblClose
				});
			}
			base.Show();
			SetWindowPosition(yPos);
			base.TopMost = true;
			base.BringToFront();
			// The form starts almost transparent and animates toward the configured opacity. For
			// example, a setting of 20 gives (100 - 20) / 100 = 0.8.
			base.Opacity = 0.1;
			OpacityAnimated = (100.0 - CustomSettings<SystemSettings, PlatformConfigSection>.Config.ReportManager_PopupOpacity) / 100.0;
			if (base.Tag != null)
			{
				return;
			}
			base.Tag = true;
		}

		public void Close(bool cancel)
		{
			Canceled = cancel;
			OpacityAnimated = 0.0;
			// A cancel that arrives during either compress stage is recorded as Success, not
			// CanceledByUser. A cancel after the task has finished leaves the status unchanged.
			if (cancel && Task.ResultStatus == GenerateStatusEnum.InProcess)
			{
				Task.ResultStatus = Utils.Utils.InList(Task.ProgressType, ReportTaskPingEnum.FinalCompress, ReportTaskPingEnum.CompressTempFile) ? GenerateStatusEnum.Success : GenerateStatusEnum.CanceledByUser;
			}
		}

		public void UpdateStatus(ReportTask task)
		{
			if (m_update)
			{
				return;
			}
			m_update = true;
			// The title is computed once and then flagged through the label's Tag.
			if (lblTaskId.Tag == null)
			{
				lblTaskId.Text = (Task.ReportBaseParameters.DocumentName ?? Task.ReportBaseParameters.TaskId.ToString());
				// A name of 42 or more characters is cut to 38, stripped of trailing spaces, tabs
				// and punctuation, and suffixed with "...". This gives at most 41 characters, and
				// the full text goes into the tooltip.
				if (lblTaskId.Text.Length >= 42)
				{
					toolTip.SetToolTip(lblTaskId, lblTaskId.Text);
					lblTaskId.Text = StringHelper.SubString(lblTaskId.Text, 0, 38).TrimStart(new char[0]).TrimEnd(' ', '\t', '(', '.', '+', '-', ',', '\'', '"') + "...";
				}
				lblTaskId.Tag = true;
			}
			// The result status comes from the stored Task, while the progress type, view mode and
			// format come from the task argument.
			string text = "";
			if (task.ProgressType == ReportTaskPingEnum.FinalCompress || task.ProgressType == ReportTaskPingEnum.CompressTempFile || task.ProgressType == ReportTaskPingEnum.CompreassFinished)
			{
				lblLink.Visible = false;
			}
			// The timer stops once the status is non-zero. While it is zero, it keeps running only
			// for the two animated stages. Stopping resets the frame to -1 so a later restart
			// begins at frame 0.
			if (Task.ResultStatus != 0)
			{
				timerAnimateIcon.Enabled = false;
			}
			else if (task.ProgressType != ReportTaskPingEnum.RunPreConvert && task.ProgressType != ReportTaskPingEnum.ConvertPrinting && timerAnimateIcon.Enabled)
			{
				timerAnimateIcon.Enabled = false;
				m_animatedProgressFrame = -1;
			}
			switch (Task.ResultStatus)
			{
				case GenerateStatusEnum.InProcess:
					switch (task.ProgressType)
					{
						case ReportTaskPingEnum.RunQuery:
							SetIcon("import32");
							break;
						case ReportTaskPingEnum.RunPreConvert:
							timerAnimateIcon.Tag = "database";
							timerAnimateIcon.Enabled = true;
							m_animatedProgressFrame = -1;
							break;
						case ReportTaskPingEnum.ConvertPrinting:
							timerAnimateIcon.Tag = "printer";
							timerAnimateIcon.Enabled = true;
							m_animatedProgressFrame = -1;
							break;
						// These stages only advance the shared frame index, wrapping at the
						// progress list's count. The image shown is changed only by the timer
						// tick.
						case ReportTaskPingEnum.RecalcProcessData:
						case ReportTaskPingEnum.StartConvert:
						case ReportTaskPingEnum.UpdateCoverData:
						case ReportTaskPingEnum.CleanUp:
							m_animatedProgressFrame += 1;
							if (m_animatedProgressFrame >= imageListProgress.Images.Count)
							{
								m_animatedProgressFrame = 0;
							}
							break;
						case ReportTaskPingEnum.RecalcCanceled:
							SetIcon("canceled");
							break;
						case ReportTaskPingEnum.RecalcComplited:
							SetIcon("save");
							break;
						case ReportTaskPingEnum.FinalCompress:
						case ReportTaskPingEnum.CompressTempFile:
						case ReportTaskPingEnum.CompreassFinished:
							SetIcon("compress");
							break;
						default:
							// Clearing the Tag as well means a later SetIcon call is not skipped
							// as a repeat.
							pictIcon.Image = null;
							pictIcon.Tag = null;
							break;
					}
					text = Task.GetProgressText();
					break;
				case GenerateStatusEnum.Success:
					text = "Расчёт завершён.";
					switch (task.ReportBaseParameters.ReportFormat)
					{
						case ReportFormatEnum.Excel2007:
						case ReportFormatEnum.Excel2007Mono:
							SetIcon("complete_excel");
							break;
						case ReportFormatEnum.OpenOffice:
							SetIcon("complete_oo");
							break;
						case ReportFormatEnum.Html:
							SetIcon("complete_html");
							break;
						case ReportFormatEnum.Rtf:
							SetIcon("complete_rtf");
							break;
						default:
							pictIcon.Image = null;
							break;
					}
					lblLink.Text = "Открыть";
					lblLink.Visible = true;
					break;
				case GenerateStatusEnum.CanceledByUser:
					text = "Расчёт отменён.";
					SetIcon("canceled");
					lblLink.Text = "Закрыть";
					lblLink.Visible = true;
					break;
				case GenerateStatusEnum.CanceledByTaskController:
					SetIcon("error");
					switch (Task.ResultErrorStatus)
					{
						case GenerateErrorStatusEnum.DataBaseError:
							text = "Критическая ошибка в Базе Данных.";
							break;
						case GenerateErrorStatusEnum.TemplateFileNotSet:
							text = "Не указан шаблон печати.";
							break;
						case GenerateErrorStatusEnum.TemplateFileNotFound:
							text = "Не найден файл шаблона.";
							break;
						case GenerateErrorStatusEnum.TemplateFileCorrupt:
							text = "Шаблон поврежден.";
							break;
						default:
							text = "Критическая ошибка.";
							break;
					}
					lblLink.Text = "Протокол";
					lblLink.Visible = true;
					break;
				case GenerateStatusEnum.CanceledByService:
					SetIcon("warning");
					switch (Task.ResultInfoStatus)
					{
						case GenerateInfoStatusEnum.NoData:
							text = "Нет данных для печати.";
							break;
						case GenerateInfoStatusEnum.Uninplemented:
							text = "Печать для документа не реализована.";
							break;
						default:
							text = "Невозможно расчитать отчёт.";
							break;
					}
					lblLink.Text = "Протокол";
					lblLink.Visible = true;
					break;
				case GenerateStatusEnum.CanceledByPreChecks:
					text = "Нет данных для печати.";
					pictIcon.Image = ResourceProvider.ResourceProvider.LoadImage("info32");
					lblLink.Text = "Закрыть";
					lblLink.Visible = true;
					break;
			}
			lblTaskProgress.Text = text;
			// The link is placed right after the message. For example, a label at Left 38 with
			// Width 121 puts the link at 159.
			if (lblLink.Visible)
			{
				lblLink.Left = lblTaskProgress.Left + lblTaskProgress.Width;
			}
			// When the view mode is not PopupMessage, any finished status closes the popup. In
			// PopupMessage mode, it closes only in the listed cases: a success with auto-open
			// enabled, a pre-check or service cancel that carries a message, or a success ping at
			// CompreassFinished.
			bool num = Utils.Utils.InList(task.ViewMode, ReportManagerViewMode.PopupMessage);
			if (task.ResultStatus != 0 && !num)
			{
				if (!IsClosing)
				{
					Close(false);
				}
			}
			else if ((task.ResultStatus == GenerateStatusEnum.Success && num && CustomSettings<SystemSettings, PlatformConfigSection>.Config.ReportManager_AutoOpenReport) || (task.ResultStatus == GenerateStatusEnum.CanceledByPreChecks && !string.IsNullOrEmpty(task.DataEmptyMessage)) || (task.ResultStatus == GenerateStatusEnum.CanceledByService && !string.IsNullOrEmpty(task.DataErrorMessage)) || (task.ResultStatus == GenerateStatusEnum.Success && task.ProgressType == ReportTaskPingEnum.CompreassFinished))
			{
				if (!IsClosing)
				{
					Close(false);
				}
			}
			// Records when the last ping was handled.
			LastUpdate = DateTime.Now;
			if (Task.ResultStatus == GenerateStatusEnum.Success && task.ProgressType != ReportTaskPingEnum.CompreassFinished)
			{
				Update();
			}
			else
			{
				Refresh();
			}
			m_update = false;
		}

		private void SetIcon(string name)
		{
			// Showing the same name again is skipped through the picture's Tag. A name missing
			// from the dictionary leaves the current image in place.
			if ((pictIcon.Tag != null && pictIcon.Tag.ToString() == name) || !m_icons.ContainsKey(name))
			{
				return;
			}
			pictIcon.Image = m_icons[name];
			pictIcon.Tag = name;
		}

		private void TimerAnimateIconTick(object sender, EventArgs e)
		{
			MonoTimer monoTimer = sender as MonoTimer;
			if (monoTimer == null)
			{
				return;
			}
			MonoImageList monoImageList = imageListDataBase;
			if (monoTimer.Tag as string == "printer")
			{
				monoImageList = imageListProgress;
			}
			// The frame index is shared with UpdateStatus; the tick advances and wraps it
			// against the current list, then shows that frame.
			m_animatedProgressFrame += 1;
			if (m_animatedProgressFrame >= monoImageList.Images.Count)
			{
				m_animatedProgressFrame = 0;
			}
			// This guard matters for an empty list. The frame wraps to 0, but 0 is not less than
			// 0, so no image is read.
			if (m_animatedProgressFrame < monoImageList.Images.Count)
			{
				pictIcon.Image = monoImageList.Images[m_animatedProgressFrame];
				// Clearing the Tag lets a later SetIcon show a named icon even if it equals the
				// last one.
				pictIcon.Tag = null;
			}
		}

		private void PopupFormMouseClick(object sender, MonoMouseEventArgs e)
		{
			// If the form has moved more than 10 pixels on either axis since MovingX/MovingY, the
			// mouse-up ends a drag and is not treated as a click.
			if (IsMoving && (Math.Abs(base.Location.X - MovingX) > 10 || Math.Abs(base.Location.Y - MovingY) > 10))
			{
				return;
			}
			// While the task is still running, clicks do nothing. Closing then goes through the
			// title's close label, which cancels the task.
			if (Task.ResultStatus == GenerateStatusEnum.InProcess)
			{
				return;
			}
			// A middle click force-closes with cancel. Because the status is no longer InProcess
			// at this point, Close leaves it unchanged.
			if (e.Button == MouseButtons.Middle && !IsClosing)
			{
				ForceClosed = true;
				Close(true);
			}
			if (e.Button == MouseButtons.Left)
			{
				if (!IsClosing)
				{
					Close(false);
				}
			}
		}

		private void ReportManagerPopupFormSizeChanged(object sender, EventArgs e)
		{
			FormSizeChanged();
		}

		private void LblLinkLinkClicked(object sender, MonoLinkLabelLinkClickedEventArgs e)
		{
			Close(false);
		}

		private void LblCloseClick(object sender, EventArgs e)
		{
			// The close label always cancels and marks the close as forced. Close turns a running
			// task into CanceledByUser, or into Success during compress stages.
			if (!IsClosing)
			{
				ForceClosed = true;
				Close(true);
			}
		}

		private void LblMinimizeClick(object sender, EventArgs e)
		{
			Minimize();
		}

		private void LblCloseMouseEnter(object sender, EventArgs e)
		{
			MonoLabel monoLabel = sender as MonoLabel;
			if (monoLabel == null)
			{
				return;
			}
			// The label's original colour is stored in its Tag on the first hover and restored by
			// LblCloseMouseLeave. Both title labels share these handlers.
			if (monoLabel.Tag == null)
			{
				monoLabel.Tag = monoLabel.ForeColor;
			}
			monoLabel.ForeColor = Color.WhiteSmoke;
		}

		private void LblCloseMouseLeave(object sender, EventArgs e)
		{
			MonoLabel monoLabel = sender as MonoLabel;
			if (monoLabel == null || !(monoLabel.Tag is Color))
			{
				return;
			}
			monoLabel.ForeColor = (Color)monoLabel.Tag;
		}
	}
}
