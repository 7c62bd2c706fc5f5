using Allabex.Meta.DomainObjects;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// The generic edit form of a document, built from its schema.
    /// </summary>
    public interface IDocumentEditView : IBaseDocumentEditView
    {
        /// <summary>Code of the grid showing the table with the order (alias) in the document's data.</summary>
        string GetGridCodeByAlias(int tableOrder);

        /// <summary>Code of the grid showing the table with the order (as text) or the name.</summary>
        string GetGridCodeByAlias(string alias);

        ControlSchema2 GetControlSchemaByCode(string objectCode);

        /// <summary>Runs the task of the description on the events of the control it names; false while the form has no controls.</summary>
        bool SubscribeToViewEvents(ViewEventDescription viewEventDescription);

        /// <summary>The grid showing the table of the document's data.</summary>
        Controls.IGridControl GetGridControl(string tableName);

        /// <summary>Applies the attributes (by name: "visible", "enabled" ...) to the control with the object code.</summary>
        void ApplyControlAttributes(string code, Core.Collections.SerializableDictionary<string, string> attributes);

        /// <summary>Applies the attributes (by name: "visible" ...) to the label of the control with the object code.</summary>
        void ApplyLabelAttributes(string code, Core.Collections.SerializableDictionary<string, string> attributes);

        /// <summary>Clears the values of the child controls of the control with the object code.</summary>
        void ClearAllChildControls(string code);

        /// <summary>Object code of the control bound to "table alias order.column name"; empty when there is none.</summary>
        string GetControlCodeByBindData(string controlBinding);
    }
}
