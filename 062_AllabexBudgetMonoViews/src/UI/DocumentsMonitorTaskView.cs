/*
 * Edits the settings of a documents-monitor task that arrive in a TaskSettingsViewState. Draw
 * keeps a reference to the settings object and shows its document list and notification mode. It
 * locks both controls when the settings are read-only; otherwise it adds a lookup button to the
 * document editor. The lookup button and the link raise the same "DICTIONARY" view event, carrying
 * OutcomeInfo and the settings. SetTaskParams then refreshes the displayed list. Changing the
 * option set writes the notification mode straight back into the shared settings object.
 */
using System;
using System.Drawing;
using Allabex.Budget.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.ViewStates.TaskScheduler;

namespace Allabex.Budget.MonoViews.UI
{
    public partial class DocumentsMonitorTaskView : NestedFormView, Budget.Views.IDocumentsMonitorTaskView
    {
        private DocumentsMonitorTaskSettings m_taskSettings;

        public DocumentsMonitorTaskView()
        {
            InitializeComponent();
        }

        public override void Draw(IViewState viewState)
        {
            TaskSettingsViewState taskViewState = viewState as TaskSettingsViewState;
            if (taskViewState == null)
                return;

            m_taskSettings = (DocumentsMonitorTaskSettings)taskViewState.Settings;
            // When read-only, no lookup button is added, so the editor offers no way to open the
            // dictionary.
            if (taskViewState.ReadOnlySettings)
            {
                uteDocuments.ReadOnly = true;
                uosShowModalWindow.Enabled = false;
            }
            else
            {
                MonoEditorButton buttonDocuments = new MonoEditorButton("buttonDocuments");
                buttonDocuments.Appearance.Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("dict");
                buttonDocuments.Appearance.ImageHAlign = MonoHAlign.Center;
                buttonDocuments.Click += new MonoEditorButtonEventHandler(buttonDocuments_Click);
                uteDocuments.ButtonsRight.Add(buttonDocuments);
            }
            picInformation.Image = SystemIcons.Information.ToBitmap();
            uteDocuments.Text = m_taskSettings.Documents;
            // The flag maps to option index 1 (the second item) when true and to 0 otherwise. This
            // is the inverse of the mapping in uosShowModalWindow_ValueChanged.
            uosShowModalWindow.CheckedIndex = (m_taskSettings != null && m_taskSettings.ShowNewDocumentsInModalWindow) ? 1 : 0;
            base.Draw(viewState);
        }

        private void buttonDocuments_Click(object sender, MonoEditorButtonEventArgs e)
        {
            FireViewEvent(new ViewEventArgs2("DICTIONARY", new object[] { OutcomeInfo, m_taskSettings }));
        }

        /// <summary>
        /// This changes only the displayed text. m_taskSettings keeps whatever object Draw stored.
        /// </summary>
        public void SetTaskParams(DocumentsMonitorTaskSettings documentsMonitorTaskSettings)
        {
            uteDocuments.Text = documentsMonitorTaskSettings.Documents;
        }

        private void linkLabel1_LinkClicked(object sender, MonoLinkLabelLinkClickedEventArgs e)
        {
            FireViewEvent(new ViewEventArgs2("DICTIONARY", new object[] { OutcomeInfo, m_taskSettings }));
        }

        private void uosShowModalWindow_ValueChanged(object sender, EventArgs e)
        {
            // Any index other than 0 counts as true, so selecting index 1 turns the modal-window
            // flag on.
            m_taskSettings.ShowNewDocumentsInModalWindow = uosShowModalWindow.CheckedIndex != 0;
        }
    }
}
