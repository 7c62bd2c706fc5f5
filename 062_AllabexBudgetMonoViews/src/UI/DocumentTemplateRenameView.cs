/*
 * Shows a dialog for entering a template name and keeps the typed text bound to the TemplateName
 * property of the view state passed to Draw. When that state asks for it, the OK button starts
 * disabled and turns on after the first edit. Pressing OK sets the state's DialogResult to true.
 */
using System;
using Allabex.Budget.Views.ViewStates;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Budget.MonoViews.UI
{
    public partial class DocumentTemplateRenameView : NestedFormView, Budget.Views.IDocumentTemplateRenameView
    {
        private DocumentTemplateRenameViewState m_viewState;

        public DocumentTemplateRenameView()
        {
            InitializeComponent();
            Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage("document.png");
        }

        public override void Draw(IViewState viewState)
        {
            DocumentTemplateRenameViewState renameViewState = viewState as DocumentTemplateRenameViewState;
            // A state of any other type returns here, without storing it and without calling
            // base.Draw.
            if (renameViewState == null)
                return;

            m_viewState = renameViewState;
            // OnPropertyChanged writes each change to TemplateName as the text changes, rather
            // than only when the editor is validated.
            uteTemplateName.DataBindings.Add("Value", m_viewState, "TemplateName").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
            // The handler is attached only in this case, so OK stays disabled until the name is
            // edited. After that it is never disabled again.
            if (m_viewState.DisableButton)
            {
                utbOK.Enabled = false;
                uteTemplateName.ValueChanged += new EventHandler(uteTemplateName_ValueChanged);
            }
            base.Draw(viewState);
        }

        private void uteTemplateName_ValueChanged(object sender, EventArgs e)
        {
            utbOK.Enabled = true;
        }

        private void utbOK_Click(object sender, EventArgs e)
        {
            m_viewState.DialogResult = true;
        }
    }
}
