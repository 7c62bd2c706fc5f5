/*
 * A dialog for editing a procedure call stored as a short XML text. The text holds a procedure
 * name and any number of parameter rows, and each row has a name, a value and two check boxes. The
 * string constructor renames lower-case element and attribute names to the capitalised form that
 * the Proc serializer reads, deserializes the text, and fills row 0 from the designer plus any
 * rows it adds. XMLText goes the other way: it reads every row into a Proc, serializes it, renames
 * back to lower case and drops default attributes. Row controls are found by name, a prefix plus
 * the row index, so the names must stay contiguous from 0 to m_rowsCount - 1.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Meta.Views;
using MonoControls = Allabex.Core.MonoControls;

namespace Allabex.Meta.MonoViews.UI
{
    public class XMLEditView : MonoForm, IXMLEditView
    {
        /// <summary>
        /// Vertical step in pixels between rows. It is also the amount the form grows or shrinks
        /// for each row added or removed.
        /// </summary>
        private const int DELTA = 30;
        /// <summary>
        /// Declaration put in front of input that nowhere contains the text "xml". For example,
        /// &lt;proc name="p"/&gt; gets this header before it is parsed.
        /// </summary>
        private const string XMLBEGIN = "<?xml version=\"1.0\" encoding=\"windows-1251\"?>\r\n";
        /// <summary>
        /// Declaration the serializer writes into a StringWriter, whose encoding is UTF-16. XMLText
        /// removes it from its output.
        /// </summary>
        private const string XMLBEGIN2 = "<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n";
        /// <summary>
        /// Namespace declarations the serializer adds to the root element; XMLText removes both.
        /// </summary>
        private const string XMLNS1 = "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"";
        private const string XMLNS2 = "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"";

        private KSPanel ksPanel1;
        private MonoButton btnCancel;
        private MonoButton btnOk;
        private MonoControls.MonoGtkEditors.MonoTextEditor uteProcName;
        private MonoLabel ultraLabel1;
        private MonoGroupBox ultraGroupBox1;
        private MonoLabel ultraLabel3;
        private MonoLabel ultraLabel2;
        private MonoControls.MonoGtkEditors.MonoTextEditor uteValue0;
        private MonoControls.MonoGtkEditors.MonoTextEditor uteName0;
        private MonoControls.MonoGtkEditors.MonoCheckEditor uceOutput0;
        private MonoControls.MonoGtkEditors.MonoCheckEditor uceVar0;
        private MonoLabel ultraLabel5;
        private MonoLabel ultraLabel4;
        private MonoButton btnAdd0;
        private MonoButton btnDelete0;
        /// <summary>
        /// Number of parameter rows now on the form. It starts at 1 for the designer's row 0 and
        /// never drops below 1.
        /// </summary>
        private int m_rowsCount = 1;
        private System.ComponentModel.IContainer components = null;

        public XMLEditView()
        {
            InitializeComponent();
            Icon = ResourceProvider.LoadIconFromImage("edit");
            FormUtils.ScaleForm(this);
            FormUtils.SetPlatformSpecificFont(this);
        }

        /// <summary>
        /// Events are wired before the XML is loaded. So when a loaded row has its var box checked,
        /// the handler makes the value box read-only and copies the parameter name into it,
        /// replacing the value just set. With null or empty xml the designer defaults remain,
        /// including the placeholder procedure name.
        /// </summary>
        public XMLEditView(string xml)
            : this()
        {
            SubscribeUIEvents();
            if (!String.IsNullOrEmpty(xml))
                InitializeControlsByXml((xml.IndexOf("xml", StringComparison.Ordinal) < 0 ? XMLBEGIN : String.Empty) + xml);
        }

        /// <summary>
        /// Builds the XML from the current rows. Each call creates a new string.
        /// </summary>
        public string XMLText
        {
            get
            {
                var proc = new Proc {Params = new ProcParam[m_rowsCount], Name = uteProcName.Text};
                // Rows with an empty name leave a null slot in Params, so the array length always
                // equals the row count even when some rows are skipped; the serializer writes no
                // element for a null slot.
                for (int i = 0; i < m_rowsCount; i++) {
                    // Yields null when no control, or more than one, has that name; such a row is
                    // skipped like an empty one.
                    MonoControls.MonoGtkEditors.MonoTextEditor uteName = GetCurrentTextEditor("uteName", i);
                    if (uteName == null || String.IsNullOrEmpty(uteName.Text))
                        continue;
                    var param = proc.Params[i] = new ProcParam();
                    param.Name = uteName.Text;
                    uteName = GetCurrentTextEditor("uteValue", i);
                    if (uteName != null)
                        param.Value = uteName.Text;
                    MonoControls.MonoGtkEditors.MonoCheckEditor uce = GetCurrentCheckEditor("uceVar", i);
                    if (uce != null)
                        param.Var = uce.CheckState == CheckState.Checked ? "1" : "0";
                    uce = GetCurrentCheckEditor("uceOutput", i);
                    if (uce != null)
                        param.Output = uce.CheckState == CheckState.Checked ? "1" : "0";
                }
                var stringWriter = new StringWriter();
                var serializer = new XmlSerializer(typeof (Proc));
                serializer.Serialize(stringWriter, proc);
                // Renames the serializer's capitalised names to the lower-case form that
                // InitializeControlsByXml renames back when it reads.
                string str = stringWriter.ToString()
                    .Replace(XMLBEGIN2, String.Empty)
                    .Replace(XMLNS1, String.Empty)
                    .Replace(XMLNS2, String.Empty)
                    .Replace("Proc", "proc")
                    .Replace("Name=", "name=")
                    .Replace("Param", "param")
                    .Replace("Var=", "var=")
                    .Replace("Output=", "output=")
                    .Replace("Value=", "value=");
                // The reader treats these as defaults: var counts as checked unless it is "0", and
                // output counts as checked only when it is "1". For example, a row with var
                // checked and output unchecked is written with neither attribute and reads back
                // the same.
                str = str.Replace("var=\"1\"", String.Empty)
                    .Replace("output=\"0\"", String.Empty);
                // Closes the gaps left by removed attributes. For example, value="a" var="1"
                // output="0" /> becomes value="a"   /> after the removals, then value="a" />, then
                // value="a"/>.
                str = str.Replace("   ", " ")
                    .Replace(" />", "/>")
                    .Replace(" />", "/>")
                    .Replace(" />", "/>");
                // Shrinks any two-space gap still left, such as one where only one of two
                // neighbouring attributes was removed.
                str = str.Replace("  ", " ");
                return str;
            }
        }

        /// <summary>
        /// Renames in the opposite direction to XMLText so that the Proc serializer recognises the
        /// names. DTD processing is prohibited and no resolver is set, so input with a document
        /// type declaration makes Deserialize throw. Exceptions are not caught here and reach the
        /// constructor's caller.
        /// </summary>
        private void InitializeControlsByXml(string xml)
        {
            xml = xml
                .Replace("proc", "Proc")
                .Replace("name=", "Name=")
                .Replace("param", "Param")
                .Replace("var=", "Var=")
                .Replace("output=", "Output=")
                .Replace("value=", "Value=");
            var reader = new StringReader(xml);
            var serializer = new XmlSerializer(typeof (Proc));
            var settings = new XmlReaderSettings {DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null};
            var proc = (Proc) serializer.Deserialize(XmlReader.Create(reader, settings));
            if (proc == null)
                return;
            uteProcName.Text = proc.Name;
            bool first = true;
            // Row 0 already exists from the designer, so only the second and later parameters add
            // a row; each parameter is then written into the last row, index m_rowsCount - 1.
            // A call with no named parameter is written with no param element and reads back
            // with Params null.
            foreach (var param in proc.Params ?? new ProcParam[0]) {
                if (!first)
                    AddControlsRow();
                MonoControls.MonoGtkEditors.MonoTextEditor textEditor = GetCurrentTextEditor("uteName", m_rowsCount - 1);
                if (textEditor != null)
                    textEditor.Text = param.Name;
                textEditor = GetCurrentTextEditor("uteValue", m_rowsCount - 1);
                if (textEditor != null)
                    textEditor.Text = param.Value;
                MonoControls.MonoGtkEditors.MonoCheckEditor uceVar = GetCurrentCheckEditor("uceVar", m_rowsCount - 1);
                if (uceVar != null) {
                    // A missing Var attribute means checked and a missing Output means unchecked,
                    // which matches the attributes XMLText omits.
                    uceVar.CheckState = param.Var != "0" ? CheckState.Checked : CheckState.Unchecked;
                    MonoControls.MonoGtkEditors.MonoCheckEditor uceOutput = GetCurrentCheckEditor("uceOutput", m_rowsCount - 1);
                    if (uceOutput != null) {
                        uceOutput.CheckState = param.Output == "1" ? CheckState.Checked : CheckState.Unchecked;
                        // Output stays usable only while var is checked. An unchecked var forces
                        // output off, as the change handlers do.
                        if (uceVar.CheckState == CheckState.Checked)
                            uceOutput.Enabled = true;
                        else {
                            uceOutput.Enabled = false;
                            uceOutput.CheckState = CheckState.Unchecked;
                        }
                    }
                }
                first = false;
            }
        }

        /// <summary>
        /// Wires the designer's row 0. Rows added later get their own handlers in AddControlsRow.
        /// UnsubscribeUIEvents detaches only the two button handlers.
        /// </summary>
        protected void SubscribeUIEvents()
        {
            btnAdd0.Click += btnAdd_Click;
            btnDelete0.Click += btnDelete_Click;
            // A checked var locks the value box so it mirrors the name. Unchecking it unlocks the
            // value box and clears and disables output.
            uceVar0.CheckStateChanged += delegate(object sender, EventArgs args) {
                if (uceVar0.CheckState == CheckState.Checked) {
                    uceOutput0.Enabled = true;
                    uteValue0.ReadOnly = true;
                    uteValue0.Text = uteName0.Text;
                }
                else {
                    uteValue0.ReadOnly = false;
                    uceOutput0.Enabled = false;
                    uceOutput0.CheckState = CheckState.Unchecked;
                }
            };
            // While the value box is locked, it follows each edit of the name.
            uteName0.TextChanged += delegate(object sender, EventArgs args) {
                if (uteValue0.ReadOnly)
                    uteValue0.Text = uteName0.Text;
            };
        }

        protected virtual void UnsubscribeUIEvents()
        {
            btnAdd0.Click -= btnAdd_Click;
            btnDelete0.Click -= btnDelete_Click;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddControlsRow();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            RemoveControlsRows();
        }

        /// <summary>
        /// Places the new row DELTA below the name box of the current last row, and copies width,
        /// height, X position and anchor from row 0. If that name box is not found exactly once,
        /// nothing is added. For example, row 0 at Y 34 puts row 1 at 64 and row 2 at 94. The
        /// handlers capture this call's local controls, so each row's handlers act only on its own
        /// row.
        /// </summary>
        private void AddControlsRow()
        {
            MonoControl[] array = ultraGroupBox1.Controls.Find(String.Format("uteName{0}", m_rowsCount - 1), false);
            if (array.Length != 1)
                return;
            MonoControl lastRowUteName = array[0];
            int y = lastRowUteName.Location.Y + DELTA;
            var uteName = new MonoControls.MonoGtkEditors.MonoTextEditor {
                Name = String.Format("uteName{0}", m_rowsCount),
                Width = uteName0.Width,
                Height = uteName0.Height,
                Location = new Point(uteName0.Location.X, y),
                Anchor = uteName0.Anchor
            };
            var uteValue = new MonoControls.MonoGtkEditors.MonoTextEditor {
                Name = String.Format("uteValue{0}", m_rowsCount),
                Width = uteValue0.Width,
                Height = uteValue0.Height,
                Location = new Point(uteValue0.Location.X, y),
                Anchor = uteValue0.Anchor
            };
            var uceVar = new MonoControls.MonoGtkEditors.MonoCheckEditor {
                Name = String.Format("uceVar{0}", m_rowsCount),
                Width = uceVar0.Width,
                Height = uceVar0.Height,
                Location = new Point(uceVar0.Location.X, y),
                Anchor = uceVar0.Anchor
            };
            var uceOutput = new MonoControls.MonoGtkEditors.MonoCheckEditor {
                Name = String.Format("uceOutput{0}", m_rowsCount),
                Width = uceOutput0.Width,
                Height = uceOutput0.Height,
                Location = new Point(uceOutput0.Location.X, y),
                Anchor = uceOutput0.Anchor,
                Enabled = uceVar.CheckState == CheckState.Checked
            };
            uceVar.CheckStateChanged += delegate(object sender, EventArgs args) {
                if (uceVar.CheckState == CheckState.Checked) {
                    uceOutput.Enabled = true;
                    uteValue.ReadOnly = true;
                    uteValue.Text = uteName.Text;
                }
                else {
                    uteValue.ReadOnly = false;
                    uceOutput.Enabled = false;
                    uceOutput.CheckState = CheckState.Unchecked;
                }
            };
            uteName.TextChanged += delegate(object sender, EventArgs args) {
                if (uteValue.ReadOnly)
                    uteValue.Text = uteName.Text;
            };
            ultraGroupBox1.Controls.Add(uteName);
            ultraGroupBox1.Controls.Add(uteValue);
            ultraGroupBox1.Controls.Add(uceVar);
            ultraGroupBox1.Controls.Add(uceOutput);
            // Incremented only after the controls exist, so the new row's index equals the old
            // count.
            m_rowsCount++;
            Height += DELTA;
        }

        /// <summary>
        /// Removes only the last row and never row 0, whichever row's button was used. The count is
        /// lowered first so that it names the last row's index; with 3 rows, the controls ending in
        /// 2 go and the count becomes 2.
        /// </summary>
        private void RemoveControlsRows()
        {
            if (m_rowsCount == 1)
                return;
            m_rowsCount--;
            ultraGroupBox1.Controls.RemoveByKey(String.Format("uteName{0}", m_rowsCount));
            ultraGroupBox1.Controls.RemoveByKey(String.Format("uteValue{0}", m_rowsCount));
            ultraGroupBox1.Controls.RemoveByKey(String.Format("uceVar{0}", m_rowsCount));
            ultraGroupBox1.Controls.RemoveByKey(String.Format("uceOutput{0}", m_rowsCount));
            Height -= DELTA;
        }

        /// <summary>
        /// Searches only the group box's direct children. Returns null when the name matches no
        /// control, more than one control, or a control of another type.
        /// </summary>
        private MonoControls.MonoGtkEditors.MonoTextEditor GetCurrentTextEditor(string name, int index)
        {
            MonoControl[] array = ultraGroupBox1.Controls.Find(String.Format("{0}{1}", name, index), false);
            return array.Length != 1 ? null : array[0] as MonoControls.MonoGtkEditors.MonoTextEditor;
        }

        private MonoControls.MonoGtkEditors.MonoCheckEditor GetCurrentCheckEditor(string name, int index)
        {
            MonoControl[] array = ultraGroupBox1.Controls.Find(String.Format("{0}{1}", name, index), false);
            return array.Length != 1 ? null : array[0] as MonoControls.MonoGtkEditors.MonoCheckEditor;
        }

        /// <summary>
        /// Disposes the designer container when it exists, then lets the base form dispose the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: row 0 and the column headers sit inside the group box. OK and Cancel
        /// close the dialog through their DialogResult values and are also registered as the form's
        /// accept and cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.ksPanel1 = new KSPanel();
            this.uteProcName = new MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraLabel1 = new MonoLabel();
            this.ultraGroupBox1 = new MonoGroupBox();
            this.btnDelete0 = new MonoButton();
            this.btnAdd0 = new MonoButton();
            this.uteValue0 = new MonoControls.MonoGtkEditors.MonoTextEditor();
            this.uteName0 = new MonoControls.MonoGtkEditors.MonoTextEditor();
            this.uceOutput0 = new MonoControls.MonoGtkEditors.MonoCheckEditor();
            this.uceVar0 = new MonoControls.MonoGtkEditors.MonoCheckEditor();
            this.ultraLabel5 = new MonoLabel();
            this.ultraLabel4 = new MonoLabel();
            this.ultraLabel3 = new MonoLabel();
            this.ultraLabel2 = new MonoLabel();
            this.btnOk = new MonoButton();
            this.btnCancel = new MonoButton();
            this.ksPanel1.SuspendLayout();
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.uteProcName);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Controls.Add(this.ultraGroupBox1);
            this.ksPanel1.Controls.Add(this.btnOk);
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(646, 198);
            this.ksPanel1.TabIndex = 0;
            // 
            // uteProcName
            // 
            this.uteProcName.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.uteProcName.Location = new System.Drawing.Point(174, 21);
            this.uteProcName.Name = "uteProcName";
            this.uteProcName.Size = new System.Drawing.Size(460, 21);
            this.uteProcName.TabIndex = 4;
            this.uteProcName.Text = "ultraTextEditor1";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(12, 23);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(148, 14);
            this.ultraLabel1.TabIndex = 3;
            this.ultraLabel1.Text = "Наименование процедуры:";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.ultraGroupBox1.Controls.Add(this.btnDelete0);
            this.ultraGroupBox1.Controls.Add(this.btnAdd0);
            this.ultraGroupBox1.Controls.Add(this.uteValue0);
            this.ultraGroupBox1.Controls.Add(this.uteName0);
            this.ultraGroupBox1.Controls.Add(this.uceOutput0);
            this.ultraGroupBox1.Controls.Add(this.uceVar0);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel5);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel4);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Location = new System.Drawing.Point(13, 53);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(621, 93);
            this.ultraGroupBox1.TabIndex = 2;
            // 
            // btnDelete0
            // 
            this.btnDelete0.Location = new System.Drawing.Point(591, 34);
            this.btnDelete0.Name = "btnDelete0";
            this.btnDelete0.Size = new System.Drawing.Size(22, 23);
            this.btnDelete0.TabIndex = 9;
            this.btnDelete0.Text = "-";
            // 
            // btnAdd0
            // 
            this.btnAdd0.Location = new System.Drawing.Point(567, 34);
            this.btnAdd0.Name = "btnAdd0";
            this.btnAdd0.Size = new System.Drawing.Size(22, 23);
            this.btnAdd0.TabIndex = 8;
            this.btnAdd0.Text = "+";
            // 
            // uteValue0
            // 
            this.uteValue0.Location = new System.Drawing.Point(196, 34);
            this.uteValue0.Name = "uteValue0";
            this.uteValue0.Size = new System.Drawing.Size(131, 21);
            this.uteValue0.TabIndex = 7;
            // 
            // uteName0
            // 
            this.uteName0.Location = new System.Drawing.Point(21, 34);
            this.uteName0.Name = "uteName0";
            this.uteName0.Size = new System.Drawing.Size(169, 21);
            this.uteName0.TabIndex = 6;
            // 
            // uceOutput0
            // 
            this.uceOutput0.AutoSize = true;
            this.uceOutput0.Location = new System.Drawing.Point(452, 38);
            this.uceOutput0.Name = "uceOutput0";
            this.uceOutput0.Size = new System.Drawing.Size(14, 13);
            this.uceOutput0.TabIndex = 5;
            // 
            // uceVar0
            // 
            this.uceVar0.AutoSize = true;
            this.uceVar0.Location = new System.Drawing.Point(355, 38);
            this.uceVar0.Name = "uceVar0";
            this.uceVar0.Size = new System.Drawing.Size(14, 13);
            this.uceVar0.TabIndex = 4;
            // 
            // ultraLabel5
            // 
            this.ultraLabel5.AutoSize = true;
            this.ultraLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ultraLabel5.Location = new System.Drawing.Point(355, 13);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(73, 14);
            this.ultraLabel5.TabIndex = 3;
            this.ultraLabel5.Text = "Переменная";
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.AutoSize = true;
            this.ultraLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ultraLabel4.Location = new System.Drawing.Point(452, 13);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(103, 14);
            this.ultraLabel4.TabIndex = 2;
            this.ultraLabel4.Text = "Возврат значения";
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.AutoSize = true;
            this.ultraLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ultraLabel3.Location = new System.Drawing.Point(196, 13);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(57, 14);
            this.ultraLabel3.TabIndex = 1;
            this.ultraLabel3.Text = "Значение";
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ultraLabel2.Location = new System.Drawing.Point(20, 13);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(59, 14);
            this.ultraLabel2.TabIndex = 0;
            this.ultraLabel2.Text = "Параметр";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnOk.DialogResult = MonoDialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(480, 163);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "ОК";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnCancel.DialogResult = MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(559, 163);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Отмена";
            // 
            // XMLEditView
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Size = new System.Drawing.Size(646, 198);
            this.Controls.Add(this.ksPanel1);
            this.FormBorderStyle = MonoFormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XMLEditView";
            this.Text = "Редактирование XML";
        }
    }
}
