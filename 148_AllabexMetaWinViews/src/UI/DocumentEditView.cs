using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels;
using Allabex.Core.Events;
using Allabex.Core.Utils;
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

        /// <summary>Object code of the grid of the table with the order (as text) or the name.</summary>
        public string GetGridCodeByAlias(string alias)
        {
            int tableOrder;
            if (int.TryParse(alias, out tableOrder))
                return GetGridCodeByAlias(tableOrder);
            var grid = GetGridControl(alias) as KSGrid2;
            return grid == null ? null : grid.ObjectCode;
        }

        public ControlSchema2 GetControlSchemaByCode(string objectCode)
        {
            var control = GetControlByCode(objectCode) as IKSControl;
            return control == null ? null : control.Schema;
        }

        /// <summary>
        /// Applies the attributes to the control with the object code: "visible" shows or hides it and its
        /// label, any other name sets the control's public property of that name (enabled ...) from the text.
        /// </summary>
        public void ApplyControlAttributes(string code, SerializableDictionary<string, string> attributes)
        {
            if (string.IsNullOrEmpty(code))
                return;
            var ksControl = GetControlByCode(code) as IKSControl;
            var control = ksControl as Control;
            if (control == null)
                return;
            foreach (var name in attributes.Keys)
            {
                var value = attributes[name].Trim();
                if (string.Equals(name, "visible", StringComparison.OrdinalIgnoreCase))
                {
                    ksControl.AltVisible = !value.IsFalseString();
                    control.Visible = ksControl.AltVisible;
                    if (ksControl.LabelControl is Control)
                        ((Control)ksControl.LabelControl).Visible = ksControl.AltVisible;
                    continue;
                }
                // Unknown attribute names with no matching public property are ignored.
                var property = control.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !property.CanWrite)
                    continue;
                try
                {
                    property.SetValue(control, Convert.ChangeType(value, property.PropertyType), null);
                }
                catch (Exception ex)
                {
                    ErrorHelper.LogError(string.Format("Не удалось проставить значение [{0}] в свойство [{1}]", value, property.Name), ex);
                }
            }
        }

        /// <summary>
        /// Applies the attributes to the label of the control with the object code, by the rule of
        /// <see cref="ApplyControlAttributes"/>: "visible" shows or hides it, any other name sets the label's
        /// public property of that name from the text.
        /// </summary>
        public void ApplyLabelAttributes(string code, SerializableDictionary<string, string> attributes)
        {
            var ksControl = GetControlByCode(code) as IKSControl;
            var label = ksControl == null ? null : ksControl.LabelControl as Control;
            if (label == null)
                return;
            foreach (var name in attributes.Keys)
            {
                var value = attributes[name].Trim();
                if (string.Equals(name, "visible", StringComparison.OrdinalIgnoreCase))
                {
                    label.Visible = !value.IsFalseString();
                    continue;
                }
                var property = label.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !property.CanWrite)
                    continue;
                try
                {
                    property.SetValue(label, Convert.ChangeType(value, property.PropertyType), null);
                }
                catch (Exception ex)
                {
                    ErrorHelper.LogError(string.Format("Не удалось проставить значение [{0}] в свойство [{1}]", value, property.Name), ex);
                }
            }
        }

        /// <summary>
        /// Clears the child controls of the control with the object code: a grid's table is emptied and gets
        /// one new document row, any other control's text is cleared.
        /// </summary>
        public void ClearAllChildControls(string code)
        {
            var control = GetControlByCode(code) as IKSControl;
            if (control == null || control.KSControls == null || control.KSControls.Count == 0)
                return;
            foreach (IKSControl innerControl in control.KSControls)
            {
                if (innerControl is KSGrid2)
                {
                    innerControl.OutcomeInfo.Outcome.Data.Tables[innerControl.Schema.TableName].Rows.Clear();
                    innerControl.OutcomeInfo.AddNewDocumentRow(innerControl.Schema.TableName);
                }
                else if (innerControl is Control)
                    ((Control)innerControl).Text = string.Empty;
            }
        }

        /// <summary>
        /// Object code of the control bound to the binding "table alias order.column name" (its table and its
        /// column or key column); empty when the binding is not of that form or no control on the form has it.
        /// </summary>
        public string GetControlCodeByBindData(string controlBinding)
        {
            var outcomeInfo = OutcomeInfo as DocumentEditOutcomeInfo;
            var parts = controlBinding.Split('.');
            if (parts.Length != 2 || outcomeInfo == null || outcomeInfo.DocumentSettings == null || outcomeInfo.DocumentSettings.ObjectAliases == null
                || outcomeInfo.ControlSchemas == null || m_linearControlsCollection == null)
                return string.Empty;
            var dsAlias = outcomeInfo.DocumentSettings.ObjectAliases.GetAliasByOrder(parts[0].Trim());
            if (dsAlias == null)
                return string.Empty;
            foreach (var pair in outcomeInfo.ControlSchemas)
            {
                var controlSchema = pair.Value;
                if (controlSchema.TableName == null || string.Compare(controlSchema.TableName.Trim(), dsAlias.Name, true) != 0)
                    continue;
                if (string.Compare((controlSchema.KeyColumnName ?? string.Empty).Trim(), parts[1].Trim(), true) != 0
                    && string.Compare((controlSchema.ColumnName ?? string.Empty).Trim(), parts[1].Trim(), true) != 0)
                    continue;
                // A control not on the form counts when the grid that validates it is.
                if (m_linearControlsCollection.Contains(pair.Key.Trim())
                    || (!string.IsNullOrEmpty(controlSchema.ObjectCodeForValidation) && m_linearControlsCollection.Contains(controlSchema.ObjectCodeForValidation)))
                    return pair.Key.Trim();
            }
            return string.Empty;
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

        /// <summary>The form checks its fields as they are edited (<see cref="SetControlStatus"/>): none is found wrong here.</summary>
        public bool PrimaryControl(out string htmlMessage)
        {
            htmlMessage = string.Empty;
            return false;
        }

        /// <summary>Shows the protocol's text in a message box; no protocol stays open beside the form.</summary>
        public Core.Views.IHtmlProtocol ShowProtocol(string caption, Core.DomainObjects.HtmlResult htmlResult, bool allowIgnoring)
        {
            MessageBox.Show(this, htmlResult.HtmlCode, caption);
            return null;
        }

        public Core.Views.IHtmlProtocol Protocol { get; set; }

        /// <summary>The form marks no unsaved changes: nothing to take back once they are saved.</summary>
        public void UpdateOnDataAccepted(object state)
        {
        }
    }
}
