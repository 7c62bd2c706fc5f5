/*
 * Shows one document in a three-tab dialog (Data, Settings and Schema), each tab having a grid
 * over a text pane. On load, the settings grid is filled from a dictionary of properties with
 * sorted keys. The schema grid is filled by flattening each control schema into a row through
 * reflection. On the Data tab, activating a cell in ultraGrid copies its text below it. If the
 * outcome carries a data schema, it also fills ugColumns with the matching column schema, and
 * ugColumns.Tag remembers the last column shown so that one column is not looked up twice in a
 * row.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.MonoWinTabControl;
using System.Reflection;
using Allabex.Core.DomainObjects;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.DbClient.DataSchema;
using Allabex.Utilities.Serialization;
using Allabex.Meta.DomainObjects;
using Allabex.Core.Serialization;
using Newtonsoft.Json;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Meta.MonoViews.Forms
{
    public class DocumentSchemaForm : Core.MonoViews.Forms.BaseForm
    {
        /// <summary>
        /// Used only when it is an ISchemableRelationalOutcome, to look up table and column schemas
        /// for the Data tab.
        /// </summary>
        private readonly IRelationalOutcome m_outcome;
        private DocumentLink m_outcomeLink;
        /// <summary>
        /// Each value becomes one row of the schema grid. When it is null or empty, the Schema tab
        /// stays unbound.
        /// </summary>
        private readonly ControlSchemasDictionary m_controlSchemas;

        /// <summary>
        /// Its Properties map supplies the key/value rows of the settings grid. When it is null,
        /// the Settings tab stays unbound.
        /// </summary>
        private readonly DocumentSettingsOutcome m_documentSettings;

        /// <summary>
        /// Leaves every field null, so both Draw methods return early and the cell handler's type
        /// checks fail.
        /// </summary>
        public DocumentSchemaForm()
        {
            InitializeComponent();
        }

        public DocumentSchemaForm(IRelationalOutcome outcome, DocumentLink documentLink, DocumentSettingsOutcome documentSettings, ControlSchemasDictionary controlSchemas)
        {
            InitializeComponent();
            m_outcome = outcome;
            m_outcomeLink = documentLink;
            m_documentSettings = documentSettings;
            m_controlSchemas = controlSchemas;
        }

        /// <summary>
        /// The font is applied last, after the settings and schema grids have been bound.
        /// </summary>
        void OnLoad(object sender, EventArgs e)
        {
            DrawDocumentData();
            DrawDocumentSettings();
            DrawDocumentSchema();
            FormUtils.SetPlatformSpecificFont(this);
        }


        private void DrawDocumentData()
        {
        }

        private void ultraGrid_AfterCellActivate(object sender, EventArgs e)
        {
            richTextBox1.Text = ultraGrid.ActiveCell.Text;
            // When the activated cell lies in the column already recorded in ugColumns.Tag, the
            // whole lookup is skipped, even if the row is different.
            if (m_outcome is ISchemableRelationalOutcome &&
                ((ISchemableRelationalOutcome)m_outcome).DataSchema != null &&
                ugColumns.Tag != ultraGrid.ActiveCell.Column)
            {
                ugColumns.Text = "Схема колонки";
                // Each row of this table holds a ColumnSchema property name in column 0 and
                // receives that property's value in column 1.
                DataTable dataTable = (DataTable)ugColumns.DataSource;
                MonoGridColumn col = ultraGrid.ActiveCell.Column;
                MonoGridRow row = ultraGrid.ActiveCell.Row;
                // Only child rows are resolved: the parent row's "Name" cell gives the table name.
                // Top-level rows leave the column table as it was.
                if (row.ParentRow != null)
                {
                    string tableName = row.ParentRow.Cells["Name"].Text;
                    if (((ISchemableRelationalOutcome)m_outcome).DataSchema.Contains(tableName))
                    {
                        TableSchema tableSchema = ((ISchemableRelationalOutcome)m_outcome).DataSchema[tableName];
                        if (tableSchema.Contains(col.Key))
                        {
                            ColumnSchema colSchema = tableSchema[col.Key];
                            foreach (System.Data.DataRow dr in dataTable.Rows)
                            {
                                // The property is read by reflection on the name in column 0, so
                                // the table's rows decide which schema fields are displayed.
                                PropertyInfo pi = typeof(ColumnSchema).GetProperty(dr[0].ToString());
                                dr[1] = pi.GetValue(colSchema, null);
                            }

                            ugColumns.Text = colSchema.ColumnName + " " + colSchema.ToDbAwareString();
                        }
                    }
                }
                // Set even when no schema matched, so later activations in this column do nothing
                // until another column is chosen.
                ugColumns.Tag = ultraGrid.ActiveCell.Column;
            }
        }

        private void DrawDocumentSchema()
        {
            if (m_controlSchemas == null)
                return;

            if (m_controlSchemas.Count == 0)
                return;

            DataTable dt = new DataTable();

            // Builds one string column for each public ControlSchema2 property without XmlIgnore.
            // The IndexOf check stops a second column with the same name being added.
            foreach (PropertyInfo pi in typeof(ControlSchema2).GetProperties())
            {
                XmlIgnoreAttribute xia = (XmlIgnoreAttribute)Attribute.GetCustomAttribute(pi, typeof(XmlIgnoreAttribute));
                if (dt.Columns.IndexOf(pi.Name) < 0 && xia == null)
                    dt.Columns.Add(pi.Name);
            }

            foreach (ControlSchema2 schema in m_controlSchemas.Values)
            {
                DataRow dr = dt.NewRow();
                foreach (PropertyInfo pi in typeof(ControlSchema2).GetProperties())
                {
                    object val = pi.GetValue(schema, null);
                    // Properties that got no column above (the XmlIgnore ones) are skipped. A null
                    // value leaves the cell DBNull.
                    if (dt.Columns.IndexOf(pi.Name) < 0) continue;
                    if (val != null)
                    {
                        // Value types and strings are stored with ToString, and collections as
                        // indented JSON. Any other object is stored as XML, or as ToString if
                        // serialization throws.
                        if (pi.PropertyType.IsValueType || val is String)
                        {
                            dr[pi.Name] = val.ToString();
                        }
                        else if (val is ICollection)
                        {
                            dr[pi.Name] = JsonConvert.SerializeObject(val, Formatting.Indented);
                            // An empty dictionary serializes to "{}" and is shown as an empty
                            // cell. An empty list serializes to "[]" and is kept.
                            if (dr[pi.Name].ToString() == "{}")
                                dr[pi.Name] = DBNull.Value;
                        }
                        else
                        {
                            try
                            {
                                dr[pi.Name] = Serializer.XmlSerializeToString(new SerializableObject(val));
                            }
                            catch { dr[pi.Name] = val.ToString(); }
                        }
                    }
                }
                dt.Rows.Add(dr);
            }

            ugSchema.DataSource = dt;
            // This is attached once per call to this method, which only OnLoad makes.
            ugSchema.AfterCellActivate += new EventHandler(ugSchema_AfterCellActivate);
            PaintGrid(ugSchema);
            GridUtils.Configure(ugSchema);
        }


        private void PaintGrid(MonoGridControl grid
)
        {
        }

        private void ugSchema_AfterCellActivate(object sender, EventArgs e)
        {
            MonoGridControl thisGrid = (MonoGridControl)sender;
            // Every cell's text goes through the XML highlighter, including JSON and plain values.
            rtbSchema.Text = thisGrid.ActiveCell.Text;
            TextEditorUtils.HighlightXML(rtbSchema);
        }
        private void DrawDocumentSettings()
        {
            if (m_documentSettings == null)
                return;

            // Two string columns, property name and value, bound to ugSettings.
            DataTable dt = new DataTable();
            dt.Columns.Add("Свойство", typeof(string));
            dt.Columns.Add("Значение", typeof(string));

            // The keys are copied and sorted with the default string comparer, so rows are
            // alphabetical whatever the dictionary's order.
            List<string> keys = new List<string>(m_documentSettings.Properties.Keys);
            keys.Sort();

            foreach (string key in keys)
            {
                DataRow dr = dt.NewRow();
                dr[0] = key;
                dr[1] = m_documentSettings.Properties[key];
                dt.Rows.Add(dr);
            }

            ugSettings.DataSource = dt;
            ugSettings.AfterRowActivate += new EventHandler(ugSettings_AfterRowActivate);
            PaintGrid(ugSettings);
            GridUtils.Configure(ugSettings);
        }

        private void ugSettings_AfterRowActivate(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Освобождает все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            MonoTab monoTab1 = new MonoTab();
            MonoTab monoTab2 = new MonoTab();
            MonoTab monoTab3 = new MonoTab();
            this.ultraTabPageControl3 = new MonoTabPageControl();
            this.ksPanel8 = new Core.MonoViews.Controls.KSPanel();
            this.ksPanel9 = new Core.MonoViews.Controls.KSPanel();
            this.ultraGrid = new MonoGridControl();
            this.ultraSplitter3 = new Allabex.Core.MonoControls.SplitContainer.MonoSplitter();
            this.ksPanel10 = new Core.MonoViews.Controls.KSPanel();
            this.ksPanel11 = new Core.MonoViews.Controls.KSPanel();
            this.richTextBox1 = new Allabex.Core.MonoControls.RichTextBox.RichTextBox();
            this.ultraSplitter4 = new Allabex.Core.MonoControls.SplitContainer.MonoSplitter();
            this.ksPanel12 = new Core.MonoViews.Controls.KSPanel();
            this.ugColumns = new MonoGridControl();
            this.ultraTabPageControl1 = new MonoTabPageControl();
            this.ksPanel2 = new Core.MonoViews.Controls.KSPanel();
            this.ultraSplitter1 = new Allabex.Core.MonoControls.SplitContainer.MonoSplitter();
            this.ksPanel3 = new Core.MonoViews.Controls.KSPanel();
            this.rtbSettings = new Allabex.Core.MonoControls.RichTextBox.RichTextBox();
            this.ultraTabPageControl2 = new MonoTabPageControl();
            this.ksPanel5 = new Core.MonoViews.Controls.KSPanel();
            this.ultraSplitter2 = new Allabex.Core.MonoControls.SplitContainer.MonoSplitter();
            this.ksPanel6 = new Core.MonoViews.Controls.KSPanel();
            this.rtbSchema = new Allabex.Core.MonoControls.RichTextBox.RichTextBox();
            this.ksPanel1 = new Core.MonoViews.Controls.KSPanel();
            this.ultraTabControl1 = new MonoTabControl();
            this.ultraTabSharedControlsPage1 = new MonoTabSharedControlsPage();
            this.ksPanel4 = new Core.MonoViews.Controls.KSPanel();
            this.ugSettings = new MonoGridControl();
            this.ksPanel7 = new Core.MonoViews.Controls.KSPanel();
            this.ugSchema = new MonoGridControl();
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.ksPanel8);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(1004, 704);
            // 
            // ksPanel8
            // 
            this.ksPanel8.AutoScroll = false;
            this.ksPanel8.Controls.Add(this.ksPanel9);
            this.ksPanel8.Controls.Add(this.ultraSplitter3);
            this.ksPanel8.Controls.Add(this.ksPanel10);
            this.ksPanel8.Dock = MonoDockStyle.Fill;
            this.ksPanel8.Location = new System.Drawing.Point(0, 0);
            this.ksPanel8.Name = "ksPanel8";
            this.ksPanel8.Size = new System.Drawing.Size(1004, 704);
            this.ksPanel8.TabIndex = 1;
            // 
            // ksPanel9
            // 
            this.ksPanel9.AutoScroll = false;
            this.ksPanel9.Controls.Add(this.ultraGrid);
            this.ksPanel9.Dock = MonoDockStyle.Fill;
            this.ksPanel9.Location = new System.Drawing.Point(0, 0);
            this.ksPanel9.Name = "ksPanel9";
            this.ksPanel9.Size = new System.Drawing.Size(1004, 481);
            this.ksPanel9.TabIndex = 2;
            // 
            // ultraGrid
            // 
            this.ultraGrid.Dock = MonoDockStyle.Fill;
            this.ultraGrid.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(1004, 481);
            this.ultraGrid.TabIndex = 1;
            this.ultraGrid.Text = "Данные документа";
            // 
            // ultraSplitter3
            // 
            this.ultraSplitter3.BackColor = System.Drawing.SystemColors.Control;
            this.ultraSplitter3.Dock = MonoDockStyle.Bottom;
            this.ultraSplitter3.Location = new System.Drawing.Point(0, 481);
            this.ultraSplitter3.Name = "ultraSplitter3";
            this.ultraSplitter3.Size = new System.Drawing.Size(1004, 6);
            this.ultraSplitter3.TabIndex = 1;
            // 
            // ksPanel10
            // 
            this.ksPanel10.AutoScroll = false;
            this.ksPanel10.Controls.Add(this.ksPanel11);
            this.ksPanel10.Controls.Add(this.ultraSplitter4);
            this.ksPanel10.Controls.Add(this.ksPanel12);
            this.ksPanel10.Dock = MonoDockStyle.Bottom;
            this.ksPanel10.Location = new System.Drawing.Point(0, 487);
            this.ksPanel10.Name = "ksPanel10";
            this.ksPanel10.Size = new System.Drawing.Size(1004, 217);
            this.ksPanel10.TabIndex = 0;
            // 
            // ksPanel11
            // 
            this.ksPanel11.AutoScroll = false;
            this.ksPanel11.Controls.Add(this.richTextBox1);
            this.ksPanel11.Dock = MonoDockStyle.Fill;
            this.ksPanel11.Location = new System.Drawing.Point(0, 0);
            this.ksPanel11.Name = "ksPanel11";
            this.ksPanel11.Size = new System.Drawing.Size(684, 217);
            this.ksPanel11.TabIndex = 2;
            // 
            // richTextBox1
            // 
            this.richTextBox1.Dock = MonoDockStyle.Fill;
            this.richTextBox1.Location = new System.Drawing.Point(0, 0);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(684, 217);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            // 
            // ultraSplitter4
            // 
            this.ultraSplitter4.BackColor = System.Drawing.SystemColors.Control;
            this.ultraSplitter4.Dock = MonoDockStyle.Right;
            this.ultraSplitter4.Location = new System.Drawing.Point(684, 0);
            this.ultraSplitter4.Name = "ultraSplitter4";
            this.ultraSplitter4.Size = new System.Drawing.Size(6, 217);
            this.ultraSplitter4.TabIndex = 1;
            // 
            // ksPanel12
            // 
            this.ksPanel12.AutoScroll = false;
            this.ksPanel12.Controls.Add(this.ugColumns);
            this.ksPanel12.Dock = MonoDockStyle.Right;
            this.ksPanel12.Location = new System.Drawing.Point(690, 0);
            this.ksPanel12.Name = "ksPanel12";
            this.ksPanel12.Size = new System.Drawing.Size(314, 217);
            this.ksPanel12.TabIndex = 0;
            // 
            // ugColumns
            // 
            this.ugColumns.Dock = MonoDockStyle.Fill;
            this.ugColumns.Location = new System.Drawing.Point(0, 0);
            this.ugColumns.Name = "ugColumns";
            this.ugColumns.Size = new System.Drawing.Size(314, 217);
            this.ugColumns.TabIndex = 0;
            this.ugColumns.Text = "Схема колонки";
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ksPanel2);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(1004, 704);
            // 
            // ksPanel2
            // 
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.Controls.Add(this.ksPanel4);
            this.ksPanel2.Controls.Add(this.ultraSplitter1);
            this.ksPanel2.Controls.Add(this.ksPanel3);
            this.ksPanel2.Dock = MonoDockStyle.Fill;
            this.ksPanel2.Location = new System.Drawing.Point(0, 0);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new System.Drawing.Size(1004, 704);
            this.ksPanel2.TabIndex = 0;
            // 
            // ultraSplitter1
            // 
            this.ultraSplitter1.BackColor = System.Drawing.SystemColors.Control;
            this.ultraSplitter1.Dock = MonoDockStyle.Bottom;
            this.ultraSplitter1.Location = new System.Drawing.Point(0, 464);
            this.ultraSplitter1.Name = "ultraSplitter1";
            this.ultraSplitter1.Size = new System.Drawing.Size(1004, 6);
            this.ultraSplitter1.TabIndex = 3;
            // 
            // ksPanel3
            // 
            this.ksPanel3.AutoScroll = false;
            this.ksPanel3.Controls.Add(this.rtbSettings);
            this.ksPanel3.Dock = MonoDockStyle.Bottom;
            this.ksPanel3.Location = new System.Drawing.Point(0, 470);
            this.ksPanel3.Name = "ksPanel3";
            this.ksPanel3.Size = new System.Drawing.Size(1004, 234);
            this.ksPanel3.TabIndex = 0;
            // 
            // rtbSettings
            // 
            this.rtbSettings.Dock = MonoDockStyle.Fill;
            this.rtbSettings.Location = new System.Drawing.Point(0, 0);
            this.rtbSettings.Name = "rtbSettings";
            this.rtbSettings.Size = new System.Drawing.Size(1004, 234);
            this.rtbSettings.TabIndex = 2;
            this.rtbSettings.Text = "";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ksPanel5);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(1004, 704);
            // 
            // ksPanel5
            // 
            this.ksPanel5.AutoScroll = false;
            this.ksPanel5.Controls.Add(this.ksPanel7);
            this.ksPanel5.Controls.Add(this.ultraSplitter2);
            this.ksPanel5.Controls.Add(this.ksPanel6);
            this.ksPanel5.Dock = MonoDockStyle.Fill;
            this.ksPanel5.Location = new System.Drawing.Point(0, 0);
            this.ksPanel5.Name = "ksPanel5";
            this.ksPanel5.Size = new System.Drawing.Size(1004, 704);
            this.ksPanel5.TabIndex = 0;
            // 
            // ultraSplitter2
            // 
            this.ultraSplitter2.BackColor = System.Drawing.SystemColors.Control;
            this.ultraSplitter2.Dock = MonoDockStyle.Bottom;
            this.ultraSplitter2.Location = new System.Drawing.Point(0, 427);
            this.ultraSplitter2.Name = "ultraSplitter2";
            this.ultraSplitter2.Size = new System.Drawing.Size(1004, 6);
            this.ultraSplitter2.TabIndex = 3;
            // 
            // ksPanel6
            // 
            this.ksPanel6.AutoScroll = false;
            this.ksPanel6.Controls.Add(this.rtbSchema);
            this.ksPanel6.Dock = MonoDockStyle.Bottom;
            this.ksPanel6.Location = new System.Drawing.Point(0, 433);
            this.ksPanel6.Name = "ksPanel6";
            this.ksPanel6.Size = new System.Drawing.Size(1004, 271);
            this.ksPanel6.TabIndex = 0;
            // 
            // rtbSchema
            // 
            this.rtbSchema.Dock = MonoDockStyle.Fill;
            this.rtbSchema.Location = new System.Drawing.Point(0, 0);
            this.rtbSchema.Name = "rtbSchema";
            this.rtbSchema.Size = new System.Drawing.Size(1004, 271);
            this.rtbSchema.TabIndex = 1;
            this.rtbSchema.Text = "";
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraTabControl1);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(1008, 730);
            this.ksPanel1.TabIndex = 0;
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
            this.ultraTabControl1.Dock = MonoDockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(1008, 730);
            this.ultraTabControl1.TabIndex = 0;
            monoTab1.TabPage = this.ultraTabPageControl3;
            monoTab1.Text = "Data";
            monoTab2.TabPage = this.ultraTabPageControl1;
            monoTab2.Text = "Settings";
            monoTab3.TabPage = this.ultraTabPageControl2;
            monoTab3.Text = "Schema";
            this.ultraTabControl1.Tabs.AddRange(new MonoTab[] {
            monoTab1,
            monoTab2,
            monoTab3});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(1004, 704);
            // 
            // ksPanel4
            // 
            this.ksPanel4.AutoScroll = false;
            this.ksPanel4.Controls.Add(this.ugSettings);
            this.ksPanel4.Dock = MonoDockStyle.Fill;
            this.ksPanel4.Location = new System.Drawing.Point(0, 0);
            this.ksPanel4.Name = "ksPanel4";
            this.ksPanel4.Size = new System.Drawing.Size(1004, 464);
            this.ksPanel4.TabIndex = 4;
            // 
            // ugSettings
            // 
            this.ugSettings.Dock = MonoDockStyle.Fill;
            this.ugSettings.Location = new System.Drawing.Point(0, 0);
            this.ugSettings.Name = "ugSettings";
            this.ugSettings.Size = new System.Drawing.Size(1004, 464);
            this.ugSettings.TabIndex = 1;
            this.ugSettings.Text = "Настройки документа";
            // 
            // ksPanel7
            // 
            this.ksPanel7.AutoScroll = false;
            this.ksPanel7.Controls.Add(this.ugSchema);
            this.ksPanel7.Dock = MonoDockStyle.Fill;
            this.ksPanel7.Location = new System.Drawing.Point(0, 0);
            this.ksPanel7.Name = "ksPanel7";
            this.ksPanel7.Size = new System.Drawing.Size(1004, 427);
            this.ksPanel7.TabIndex = 4;
            // 
            // ugSchema
            // 
            this.ugSchema.Dock = MonoDockStyle.Fill;
            this.ugSchema.Location = new System.Drawing.Point(0, 0);
            this.ugSchema.Name = "ugSchema";
            this.ugSchema.Size = new System.Drawing.Size(1004, 427);
            this.ugSchema.TabIndex = 0;
            this.ugSchema.Text = "Схема документа";
            // 
            // DocumentSchemaForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.ksPanel1);
            this.Name = "DocumentSchemaForm";
            this.StartPosition = MonoFormStartPosition.CenterScreen;
            this.Text = "Структура документа";
            this.Load += new EventHandler(OnLoad);

        }

        #endregion
        private MonoTabPageControl ultraTabPageControl3;
        private Core.MonoViews.Controls.KSPanel ksPanel8;
        private Core.MonoViews.Controls.KSPanel ksPanel9;
        /// <summary>
        /// Data tab grid. Activating one of its cells drives richTextBox1 and ugColumns.
        /// </summary>
        private MonoGridControl ultraGrid;
        private Core.MonoControls.SplitContainer.MonoSplitter ultraSplitter3;
        private Core.MonoViews.Controls.KSPanel ksPanel10;
        private Core.MonoViews.Controls.KSPanel ksPanel11;
        private Core.MonoControls.RichTextBox.RichTextBox richTextBox1;
        private Core.MonoControls.SplitContainer.MonoSplitter ultraSplitter4;
        private Core.MonoViews.Controls.KSPanel ksPanel12;
        /// <summary>
        /// Its Tag holds the last MonoGridColumn whose schema was looked up, which the cell handler
        /// compares against.
        /// </summary>
        private MonoGridControl ugColumns;
        private Core.MonoViews.Controls.KSPanel ksPanel2;
        private Core.MonoControls.SplitContainer.MonoSplitter ultraSplitter1;
        private Core.MonoViews.Controls.KSPanel ksPanel3;
        private Core.MonoControls.RichTextBox.RichTextBox rtbSettings;
        private Core.MonoViews.Controls.KSPanel ksPanel5;
        private Core.MonoViews.Controls.KSPanel ksPanel7;
        /// <summary>
        /// Schema tab grid. Activating one of its cells copies the text into rtbSchema.
        /// </summary>
        private MonoGridControl ugSchema;
        private Core.MonoControls.SplitContainer.MonoSplitter ultraSplitter2;
        private Core.MonoViews.Controls.KSPanel ksPanel6;
        private Core.MonoControls.RichTextBox.RichTextBox rtbSchema;
        private Core.MonoViews.Controls.KSPanel ksPanel4;
        /// <summary>
        /// Settings tab grid of sorted key/value pairs.
        /// </summary>
        private MonoGridControl ugSettings;
        private Core.MonoViews.Controls.KSPanel ksPanel1;
        private MonoTabControl ultraTabControl1;
        private MonoTabSharedControlsPage ultraTabSharedControlsPage1;
        private MonoTabPageControl ultraTabPageControl1;
        private MonoTabPageControl ultraTabPageControl2;
        private System.ComponentModel.IContainer components = null;
    }
}
