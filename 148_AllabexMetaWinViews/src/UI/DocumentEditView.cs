using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Allabex.Core.DomainModels;
using Allabex.Core.Events;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.WinViews.KSControls;

using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Meta.WinViews.UI
{
    /// <summary>
    /// The form of a document: the controls of its schema (<see cref="KSControls"/>, nested in one another),
    /// bound to the document's data (<see cref="DocumentEditOutcomeInfo"/>). Drawing lays the top controls on
    /// the form and lists all of them, nested ones too, by object code.
    /// </summary>
    public class DocumentEditView : Form, IDocumentEditView
    {
        protected KSControlsCollection m_controlsCollection = new KSControlsCollection();

        /// <summary>All controls of the form, nested ones too, by object code (filled by Draw).</summary>
        protected KSControlsCollection m_linearControlsCollection;

        private readonly ErrorProvider m_errorProvider = new ErrorProvider();

        private readonly List<ViewEventDescription> m_viewEvents = new List<ViewEventDescription>();

        public event ViewEH CallHandler;

        public event ViewEventHandler<IBaseView, ViewEventArgs> ViewOutcomeEvent;

        public event EventHandler<DataEventArgs<IBaseView>> ViewLoad;

        public event ViewEventHandler<IBaseView, ClosedViewEventArgs2> ViewClosed;

        /// <summary>The top controls of the form (their children are in their own KSControls).</summary>
        public KSControlsCollection KSControls
        {
            get { return m_controlsCollection; }
            set { m_controlsCollection = value ?? new KSControlsCollection(); }
        }

        public ViewContext ViewContext { get; set; }

        public bool IsInitialized { get; set; }

        public IOutcomeInfo OutcomeInfo { get; set; }

        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        public IToolbarView ToolbarView { get; private set; }

        public void EmbedToolbarView(IToolbarView toolbarView)
        {
            ToolbarView = toolbarView;
        }

        public void Configure()
        {
            IsInitialized = true;
        }

        public void LoadView(IViewState viewState)
        {
            Draw(viewState);
            var handler = ViewLoad;
            if (handler != null)
                handler(this, new DataEventArgs<IBaseView>(this));
        }

        public void ShowView(IViewState viewState)
        {
            Show();
        }

        /// <summary>Binds the controls to the data again.</summary>
        public void RefreshView(IViewState viewState)
        {
            if (m_linearControlsCollection == null)
                return;
            foreach (IKSControl control in m_linearControlsCollection)
                control.BindData();
        }

        public void CloseView()
        {
            Close();
        }

        /// <summary>
        /// Lays the top controls on the form, lists all controls by object code and initializes and binds
        /// each of them to the document's data.
        /// </summary>
        public void Draw(IViewState viewState)
        {
            m_linearControlsCollection = new KSControlsCollection();
            AddLinear(m_controlsCollection);
            SuspendLayout();
            foreach (IKSControl control in m_controlsCollection)
            {
                var winControl = control as Control;
                if (winControl != null && !Controls.Contains(winControl))
                    Controls.Add(winControl);
            }
            foreach (IKSControl control in m_linearControlsCollection)
            {
                control.OutcomeInfo = OutcomeInfo as DocumentEditOutcomeInfo;
                control.Initialize();
                control.BindData();
            }
            ResumeLayout();
        }

        private void AddLinear(KSControlsCollection controls)
        {
            if (controls == null)
                return;
            foreach (IKSControl control in controls)
            {
                m_linearControlsCollection.Add(control);
                AddLinear(control.KSControls);
            }
        }

        public object GetControlByCode(string objectCode)
        {
            return m_linearControlsCollection == null ? null : m_linearControlsCollection[objectCode];
        }

        /// <summary>The control whose schema has the name (alias).</summary>
        public IKSControl GetControlByAlias(string alias)
        {
            if (m_linearControlsCollection == null || string.IsNullOrEmpty(alias))
                return null;
            return m_linearControlsCollection.FirstOrDefault(control => control.Schema != null && control.Schema.Name == alias);
        }

        /// <summary>The grid that shows the table.</summary>
        public IGridControl GetGridControl(string tableName)
        {
            if (m_linearControlsCollection == null)
                return null;
            return m_linearControlsCollection.Values.OfType<KSGrid2>().FirstOrDefault(grid => grid.Schema != null && grid.Schema.TableName == tableName);
        }

        /// <summary>Object code of the grid of the table with the order.</summary>
        public string GetGridCodeByAlias(int tableOrder)
        {
            if (m_linearControlsCollection == null)
                return null;
            var grid = m_linearControlsCollection.Values.OfType<KSGrid2>().FirstOrDefault(control => control.Schema != null && control.Schema.TableOrder == tableOrder);
            return grid == null ? null : grid.ObjectCode;
        }

        public ControlSchema2 GetControlSchemaByCode(string objectCode)
        {
            var control = GetControlByCode(objectCode) as IKSControl;
            return control == null ? null : control.Schema;
        }

        /// <summary>
        /// Runs the task of the description when the named control's value or selected tab changes; false while
        /// the form has no controls or has no such control.
        /// </summary>
        public bool SubscribeToViewEvents(ViewEventDescription viewEventDescription)
        {
            if (viewEventDescription == null || m_linearControlsCollection == null)
                return false;
            var control = GetControlByCode(viewEventDescription.ControlIdentificator) as Control;
            if (control == null)
                return false;
            if ((viewEventDescription.ViewEvent & ViewEvents.ValueChanged) != 0)
                control.TextChanged += (sender, e) => viewEventDescription.ExecuteTask();
            var tabControl = control as KSTabControl;
            if (tabControl != null && (viewEventDescription.ViewEvent & ViewEvents.SelectedTabChanged) != 0)
                tabControl.SelectedTabChanged += (sender, e) => viewEventDescription.ExecuteTask();
            m_viewEvents.Add(viewEventDescription);
            return true;
        }

        /// <summary>Index of the current row of the table on the form; -1 when the document has no such table.</summary>
        public int GetDataRowIndex(string tableName)
        {
            var outcomeInfo = OutcomeInfo as DocumentEditOutcomeInfo;
            if (outcomeInfo == null || outcomeInfo.Outcome == null || outcomeInfo.Outcome.Data == null)
                return -1;
            var table = outcomeInfo.Outcome.Data.Tables[tableName];
            return table == null ? -1 : BindingContext[table].Position;
        }

        /// <summary>
        /// The index of the current row of each table of the document, by the table's one-based
        /// position in the data; empty when the document has no data.
        /// </summary>
        public Dictionary<int, int> PrepareActiveDataIndexes()
        {
            var dataIndexes = new Dictionary<int, int>();
            var outcomeInfo = OutcomeInfo as DocumentEditOutcomeInfo;
            if (outcomeInfo == null || outcomeInfo.Outcome == null || outcomeInfo.Outcome.Data == null)
                return dataIndexes;
            var i = 1;
            foreach (System.Data.DataTable table in outcomeInfo.Outcome.Data.Tables)
                dataIndexes.Add(i++, GetDataRowIndex(table.TableName));
            return dataIndexes;
        }

        /// <summary>Index of the current row of the document's first table.</summary>
        public int GetActiveRowIndex()
        {
            var outcomeInfo = OutcomeInfo as DocumentEditOutcomeInfo;
            if (outcomeInfo == null || outcomeInfo.Outcome == null || outcomeInfo.Outcome.Data == null || outcomeInfo.Outcome.Data.Tables.Count == 0)
                return -1;
            return GetDataRowIndex(outcomeInfo.Outcome.Data.Tables[0].TableName);
        }

        /// <summary>
        /// Shows the status of the control (looked up by object code, then by validation code): an error
        /// is marked beside the control with its message, any other status clears the mark.
        /// </summary>
        public void SetControlStatus(ControlSchema2 controlSchema, ControlStateInfo controlStateInfo)
        {
            if (controlSchema == null || string.IsNullOrEmpty(controlSchema.ObjectCode))
                return;
            var control = (GetControlByCode(controlSchema.ObjectCode) ?? GetControlByCode(controlSchema.ObjectCodeForValidation)) as Control;
            if (control == null)
                return;
            m_errorProvider.SetError(control, controlStateInfo.Status == ControlStatus.Error
                ? controlStateInfo.Message ?? controlStateInfo.ControlStatusDescription ?? controlStateInfo.Status.ToString()
                : string.Empty);
        }
    }
}
