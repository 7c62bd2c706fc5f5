using System;
using Allabex.Meta.DomainObjects;

namespace Allabex.Meta.Views.Objects
{
    /// <summary>
    /// A control's call for its dictionary: the control's schema, its text, the row it sits in and how the
    /// choice is made (with or without the selection form).
    /// </summary>
    [Serializable]
    public class DictionaryArguments : EventArgs
    {
        public DictionaryArguments()
        {
            ControlStateInfo = new ControlStateInfo();
        }

        public ControlSchema2 ControlSchema { get; set; }

        public ControlStateInfo ControlStateInfo { get; set; }

        public string ControlText { get; set; }

        /// <summary>Alias (schema name) of the control the arguments come from.</summary>
        public string ControlCode { get; set; }

        public string Name { get; set; }

        public string ObjectCode { get; set; }

        public string ColumnName { get; set; }

        public int ColumnIndex { get; set; }

        public int RowIndex { get; set; }

        public int VisibleRowIndex { get; set; }

        public int ParentVisibleRowIndex { get; set; }

        public int RowsCount { get; set; }

        public bool ShowSelectForm { get; set; }

        /// <summary>The control's value is cleared (empty text on a toggle).</summary>
        public bool ClearFlag { get; set; }

        public bool NeedValidate { get; set; }

        public string DictionaryName { get; set; }

        public System.Collections.Generic.Dictionary<string, string> VisibleFields { get; set; }

        public string CloseCode { get; set; }

        public bool UseCloseCode { get; set; }

        public string Link { get; set; }

        public string Param { get; set; }

        public object Value { get; set; }

        public bool DoNotAnimate { get; set; }

        /// <summary>Only the data of the dictionary is wanted (to fill an auto-complete list), no choice.</summary>
        public bool GetDataOnly2 { get; set; }

        /// <summary>The form opened from the call was closed without changes.</summary>
        public bool ChildFormClosedUnchanged { get; set; }

        /// <summary>The server methods the dictionary is called with (the control's dictionary method).</summary>
        public Allabex.Core.DomainObjects.Functions Functions
        {
            get { return ControlSchema != null ? ControlSchema.ControlDictionaryMethod : null; }
        }

        /// <summary>The records chosen in the dictionary (field name to value); null when none were chosen.</summary>
        public System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> SelectedRecords { get; set; }

        /// <summary>
        /// The current row of each table of the document the dictionary is called from: 1-based position of
        /// the table to the index of its current row.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, int> DataIndexes { get; set; }

        /// <summary>The dictionary was closed without a choice: the steps after it are not run.</summary>
        public bool CancelNextPlugins { get; set; }

        /// <summary>Field of the dictionary shown in the control (the document settings' open code).</summary>
        public string DictionaryOpenCode { get; set; }

        /// <summary>Field of the dictionary that identifies a record (the document settings' close code).</summary>
        public string DictionaryCloseCode { get; set; }

        /// <summary>Field of the dictionary that identifies a record uniquely; used instead of the close code unless UseCloseCode.</summary>
        public string DictionaryCloseCodeUnique { get; set; }

        /// <summary>Close code given by the caller; takes priority over the dictionary's codes when checks are restored.</summary>
        public string CloseCodeUser { get; set; }

        /// <summary>How records are chosen in the dictionary.</summary>
        public Allabex.Meta.Views.ViewStates.Selection Selection { get; set; }

        /// <summary>Links of the records checked when the dictionary's data arrived.</summary>
        public System.Collections.Generic.List<string> OriginallyCheckedLinks { get; set; }

        /// <summary>Links of the records checked in the dictionary.</summary>
        public System.Collections.Generic.List<string> CheckedLinks { get; set; }

        /// <summary>Links of the records chosen in the dictionary (the checked ones, <see cref="CheckedLinks"/>).</summary>
        public System.Collections.Generic.List<string> SelectedLinks
        {
            get { return CheckedLinks; }
            set { CheckedLinks = value; }
        }

        /// <summary>The rows chosen in the dictionary; null when none were chosen.</summary>
        public System.Collections.Generic.List<System.Data.DataRow> SelectedRows { get; set; }

        /// <summary>The data the dictionary was shown with.</summary>
        public System.Data.DataSet DictionaryData { get; set; }

        /// <summary>Index of the row active when the dictionary was closed.</summary>
        public int PriorSelectedRecordIndex { get; set; }

        /// <summary>Question asked when the dictionary is empty; "yes" reloads it from AlternativeDictionaryCode.</summary>
        public string AlternativeEmptyDataMessage { get; set; }

        /// <summary>Object code of the dictionary loaded instead when the first one is empty.</summary>
        public string AlternativeDictionaryCode { get; set; }

        /// <summary>The dictionary is called from a report: the checks of the data are not taken over.</summary>
        public bool IsReportMode { get; set; }

        /// <summary>Task run when a record is checked.</summary>
        public string OnCheckTaskName { get; set; }

        /// <summary>Task run when the dictionary is shown.</summary>
        public string OnDictionaryShowTaskName { get; set; }

        /// <summary>Filter of the dictionary's rows (a DataView row filter, e.g. "obj_code='X'").</summary>
        public string RowFilter { get; set; }

        /// <summary>The values chosen are taken into the last row of the caller's data.</summary>
        public bool AddDataFromLastRow { get; set; }

        /// <summary>Container the dictionary is shown in, instead of a dialog.</summary>
        public object HostContainer { get; set; }

        /// <summary>The OK and Cancel buttons are shown when the dictionary sits in a container.</summary>
        public bool ShowButtonsOkAndCancel { get; set; }

        /// <summary>Text of the OK button instead of "OK".</summary>
        public string ButtonOkAltName { get; set; }

        /// <summary>Text of the Cancel button instead of "Отмена".</summary>
        public string ButtonCancelAltName { get; set; }

        /// <summary>
        /// The value of the field of a chosen record as text; null when there is no such record or field or
        /// the value is empty.
        /// </summary>
        public string GetRecordValue(int index, string fieldName)
        {
            if (SelectedRecords == null || index < 0 || index >= SelectedRecords.Count || fieldName == null)
                return null;
            object value;
            if (!SelectedRecords[index].TryGetValue(fieldName, out value) || value == null || value == DBNull.Value)
                return null;
            return value.ToString();
        }
    }
}
