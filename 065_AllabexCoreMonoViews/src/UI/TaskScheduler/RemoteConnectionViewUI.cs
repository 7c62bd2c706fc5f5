/*
 * Lets the user choose where the task scheduler to configure runs: in the current process, or on a
 * named computer. The choice is written back into the view state's HostName, where an empty string
 * means the current process. Draw must run before OK or Cancel is clicked, because both handlers
 * use the fields that Draw assigns. Draw fills the host combo from the saved list of host names,
 * and OK adds a non-empty name to that list and saves it.
 */
using Allabex.Core.Configuration;
using Allabex.Core.Views;
using Allabex.Core.Views.UI.TaskScheduler;
using System;

using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;
using Allabex.Core.Views.ViewStates.TaskScheduler;
using Allabex.Core.DomainObjects.LocalItems;

namespace Allabex.Core.MonoViews.UI.TaskScheduler
{
	/// <summary>
	/// Представление выбора соединения от планировщика задач
	/// </summary>
	public partial class RemoteConnectionViewUI : Abstract.NestedFormViewScaledByFont, IRemoteConnectionView
	{
		
		/// <summary>
		/// Assigned in Draw; the click handlers write HostName and DialogResult into it.
		/// </summary>
		RemoteConnectionViewState m_viewState;
		LocalTaskSchedulerServices m_localTaskSchedulerServices;

		#region Override

		public RemoteConnectionViewUI()
		{
			InitializeComponent();

			Text = "Выбор расположения";
			Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage("arm");

			FormUtils.SetPlatformSpecificFont(this);
		}

		public override void Draw(Allabex.Core.Views.ViewStates.IViewState viewState)
		{			
			if (!(viewState is RemoteConnectionViewState))
				return;

		   m_viewState = (RemoteConnectionViewState)viewState;

			m_localTaskSchedulerServices = (LocalTaskSchedulerServices)new LocalTaskSchedulerServices().Load();
			
			if (m_localTaskSchedulerServices.Items != null)
				foreach (var item in m_localTaskSchedulerServices.Items)
					uceHostName.Items.Add(item.Name);
			
			// A null or empty HostName selects option 0 and shows "localhost" in the box. For
			// example, HostName "srv1" selects option 1 and shows "srv1".
			uceHostName.Text = !string.IsNullOrEmpty(m_viewState.HostName) ? m_viewState.HostName : "localhost";			
			ultraOptionSet.CheckedIndex = string.IsNullOrEmpty(m_viewState.HostName) ? 0 : 1;

			base.Draw(viewState);
		}

		#endregion

		#region Handlers

		private void utbOK_Click(object sender, EventArgs e)
		{
			// Option 1 with an empty host shows a warning and leaves DialogResult unset, so the
			// dialog can be corrected.
			if (ultraOptionSet.CheckedIndex == 1 && string.IsNullOrEmpty(uceHostName.Text))
                ChooseBox.Show("Введите имя компьютера!", "Внимание",  ChooseIcons.Warning);
			else
			{
				// Any option other than index 1 stores an empty string.
				m_viewState.HostName = ultraOptionSet.CheckedIndex != 1 ? string.Empty : uceHostName.Text;
				// Only a named computer is added to the saved list.
				if (!string.IsNullOrEmpty(m_viewState.HostName))
				{
					m_localTaskSchedulerServices.AddItem(new LocalTaskSchedulerService()
					{
						 Name = m_viewState.HostName
					});
					m_localTaskSchedulerServices.Save();
				}
				
				m_viewState.DialogResult = true;
			}
		}
		#endregion

		private void utbCancel_Click(object sender, EventArgs e)
		{
			m_viewState.DialogResult = false;
		}

		private void ultraOptionSet_ValueChanged(object sender, EventArgs e)
		{
			// The host box is editable only while the computer option is selected.
			uceHostName.Enabled = ultraOptionSet.CheckedIndex == 1;
		}
	}
}
