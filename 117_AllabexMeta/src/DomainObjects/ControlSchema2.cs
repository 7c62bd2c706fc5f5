using System;
using System.Drawing;
using Allabex.Core.Collections;
using Functions = Allabex.Core.DomainObjects.Functions;
using ToolbarOutcome = Allabex.Core.DomainObjects.ToolbarOutcome;
using ControlMethodType = Allabex.Core.DomainObjects.ControlMethodType;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// Schema of one control of a document form (or of one column of a grid): what it shows (table and
    /// column of the document's data), how (its kind and attributes), where (position, parent, tab order)
    /// and which server methods serve it (dictionary, lost focus).
    /// </summary>
    [Serializable]
    public class ControlSchema2
    {
        public ControlSchema2()
        {
            Attributes = new SerializableDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            LabelAttributes = new SerializableDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            ComboValues = new SerializableDictionary<string, string>();
            ControlSchemas = new ControlSchemasDictionary();
        }

        /// <summary>Code of the control within its document form (unique).</summary>
        public string ObjectCode { get; set; }

        /// <summary>Code of the control whose value is checked in place of this one.</summary>
        public string ObjectCodeForValidation { get; set; }

        /// <summary>Code of the container control (group box, tab page, panel) the control sits in.</summary>
        public string ParentCode { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string Tooltip { get; set; }

        public ControlType Type { get; set; }

        /// <summary>Table of the document's data the control is bound to.</summary>
        public string TableName { get; set; }

        /// <summary>Order of the table within the document's data (the "N.COLUMN" notation of macros).</summary>
        public int TableOrder { get; set; }

        public string ColumnName { get; set; }

        /// <summary>Key column of a dictionary reference (the column holding the link).</summary>
        public string KeyColumnName { get; set; }

        public bool ColumnNameEmpty
        {
            get { return string.IsNullOrEmpty(ColumnName); }
        }

        public bool KeyColumnNameEmpty
        {
            get { return string.IsNullOrEmpty(KeyColumnName); }
        }

        /// <summary>Code of the dictionary the control refers to.</summary>
        public string DictionaryCode { get; set; }

        /// <summary>Row of the table the control is bound to.</summary>
        public int DefaultBindingPosition { get; set; }

        public int TabOrder { get; set; }

        public int TabIndex { get; set; }

        public Point Location { get; set; }

        public Size Size { get; set; }

        public string InputMask { get; set; }

        public bool IsAutoCompleteType { get; set; }

        /// <summary>Close code of the dictionary an auto-complete field searches.</summary>
        public string AutoCompleteCloseCode { get; set; }

        /// <summary>Columns of the dictionary the auto-complete list shows (comma-separated).</summary>
        public string AutoCompleteVisibleFields { get; set; }

        /// <summary>Columns copied from a row of the dictionary (comma-separated).</summary>
        public string CopyFields { get; set; }

        /// <summary>Settings of the dictionary the control looks its records up in (its open code, object code).</summary>
        public Allabex.Core.DomainObjects.DocumentSettingsOutcome DocumentSettings { get; set; }

        /// <summary>
        /// Code of the dictionary the control's dictionary method opens: the value of the "cDict" parameter
        /// of its first function; null when there is none.
        /// </summary>
        public string GetDictCodeFromCDM()
        {
            if (ControlDictionaryMethod == null || ControlDictionaryMethod.Items == null || ControlDictionaryMethod.Items.Length == 0)
                return null;
            var parameters = ControlDictionaryMethod.Items[0].Param;
            if (parameters == null)
                return null;
            foreach (var parameter in parameters)
            {
                if (string.Equals(parameter.Name, "cDict", StringComparison.OrdinalIgnoreCase))
                    return parameter.Value;
            }
            return null;
        }

        /// <summary>Server method that serves the control's dictionary.</summary>
        public Functions ControlDictionaryMethod { get; set; }

        public ControlMethodType ControlDictionaryMethodType { get; set; }

        /// <summary>Server method that serves the dictionary of the control's label.</summary>
        public Functions ControlLabelDictionaryMethod { get; set; }

        /// <summary>Server method called when the control loses focus.</summary>
        public Functions ControlLostFocusMethod { get; set; }

        public SerializableDictionary<string, string> Attributes { get; set; }

        public SerializableDictionary<string, string> LabelAttributes { get; set; }

        /// <summary>Values of a combo box: key to shown text.</summary>
        public SerializableDictionary<string, string> ComboValues { get; set; }

        /// <summary>Schemas of the columns of a grid control, by column name.</summary>
        public ControlSchemasDictionary ControlSchemas { get; set; }

        /// <summary>Toolbar of a grid control.</summary>
        public ToolbarOutcome ToolbarOutcome { get; set; }

        /// <summary>Schema of the document the control belongs to.</summary>
        public DocumentSchemaOutcome2 DocumentSchema { get; set; }

        /// <summary>
        /// The grid column is filled from the documents linked to the row (it is one of the grid's copy
        /// fields).
        /// </summary>
        public bool AutoFill { get; set; }

        /// <summary>
        /// The attributes of the document's controls bound to data, by "table.column": the table is its
        /// order in the document's data (1 for the first), or its alias name when
        /// <paramref name="byAliasName"/> is set; a foreign-key control is keyed by its key column.
        /// Controls with no attributes are left out; the first control of a column wins.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, SerializableDictionary<string, string>> GetAttributes(ControlSchemasDictionary controlSchemas, Allabex.Core.DomainObjects.ObjectAliases aliases, bool byAliasName)
        {
            var result = new System.Collections.Generic.Dictionary<string, SerializableDictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            if (controlSchemas != null)
                AddAttributes(result, controlSchemas, aliases, byAliasName);
            return result;
        }

        private static void AddAttributes(System.Collections.Generic.Dictionary<string, SerializableDictionary<string, string>> result, ControlSchemasDictionary controlSchemas, Allabex.Core.DomainObjects.ObjectAliases aliases, bool byAliasName)
        {
            foreach (var schema in controlSchemas.Values)
            {
                if (schema == null)
                    continue;
                string column = schema.Type == ControlType.MapForeign && !string.IsNullOrEmpty(schema.KeyColumnName) ? schema.KeyColumnName : schema.ColumnName;
                if (!string.IsNullOrEmpty(column) && schema.Attributes != null && schema.Attributes.Count > 0)
                {
                    string table = schema.TableOrder.ToString();
                    if (byAliasName && aliases != null)
                    {
                        var alias = aliases.GetAliasByOrder(table);
                        if (alias != null)
                            table = alias.Name;
                    }
                    string key = table + "." + column;
                    if (!result.ContainsKey(key))
                        result.Add(key, schema.Attributes);
                }
                if (schema.ControlSchemas != null && schema.ControlSchemas.Count > 0)
                    AddAttributes(result, schema.ControlSchemas, aliases, byAliasName);
            }
        }
    }
}
