/*
 * Runs one SQL query tab: a text editor sits in the top half of a split container, with result and
 * message tabs and a status bar below it. ExecuteQuery takes the selected text, or the whole
 * editor if nothing is selected, starts a UI timer that animates the progress panel, and hands the
 * query to a BackgroundWorker. The worker calls DBServerOperationsController.ExecQuery and stores
 * the data, messages, error flag and status text in fields. RunWorkerCompleted runs on the UI
 * thread after the work ends; it reads those fields, renders them by Mode as grids, fixed-width
 * text or a saved file, picks a tab and raises QueryDone. InWork is locked because the worker
 * thread and the UI thread both touch it. A cancel request only takes effect when the work
 * finishes.
 */
namespace Allabex.SqlAdministrator.WinViews.Forms
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    using ICSharpCode.TextEditor;
    using ICSharpCode.TextEditor.Actions;
    using ICSharpCode.TextEditor.Document;

    using Infragistics.Win.UltraWinStatusBar;

    using Allabex.Core.Logging;
    using Allabex.Core.Utils;
    using Allabex.SqlAdministrator.Configuration;
    using Allabex.SqlAdministrator.DomainControllers;
    using Allabex.SqlAdministrator.DomainObjects;
    using Allabex.SqlAdministrator.Resources;

    /// <summary>
    /// Форма результата выполнения запроса
    /// </summary>
    public partial class FormSQLQueryTabForm : Form
    {
        #region Константы

        /// <summary>
        /// Byte-array limit shared by the grid and text views. The grid shows up to 64 bytes as
        /// hex. The text view reserves 64 + 2 columns, which fits "0x" plus 32 bytes.
        /// </summary>
        private const int MAX_VIEWED_BYTES_ARRAY = 64;

        /// <summary>
        /// Key of the status-bar panel that shows the main status text, as defined in the
        /// designer's panel list.
        /// </summary>
        private const string MAIN_KEY = "Main";

        /// <summary>
        /// Key of the status-bar panel that is styled as a segmented progress bar, with a maximum
        /// of 200 and a segment width of 10.
        /// </summary>
        private const string PROGRESS_KEY = "Progress";

        #endregion

        #region Поля

        /// <summary>
        /// SQL запрос
        /// </summary>
        private string m_queryText = string.Empty;

        /// <summary>
        /// Результат выполнения запроса: отображённые сообщения
        /// </summary>
        private string m_resultsMessages = string.Empty;

        /// <summary>
        /// Текст в statusBar
        /// </summary>
        private string m_statusText = string.Empty;

        /// <summary>
        /// Set by CancelExecute and cleared by ExecuteQuery. RunWorkerCompleted checks it to report
        /// the run as interrupted instead of showing the normal outcome.
        /// </summary>
        private bool m_fBreak = false;

        /// <summary>
        /// Таймер
        /// </summary>
        private readonly Timer m_timer = new Timer();

        /// <summary>
        /// Результат выполнения запроса
        /// </summary>
        private DataSet m_resultsData;

        /// <summary>
        /// Результат выполнения запроса: ошибка
        /// </summary>
        private bool m_errorQuery = false;

        /// <summary>
        /// Время выполнения запроса
        /// </summary>
        private DateTime m_startQuery;

        /// <summary>
        /// Режим отображения результата
        /// </summary>
        public FormSQLQuery.QueryResultsMode Mode = FormSQLQuery.QueryResultsMode.Grid;
        /// <summary>
        /// Backing value for InWork; read and written only under m_inWorkLock.
        /// </summary>
        private bool m_inWork;
        private readonly object m_inWorkLock = new object();
        /// <summary>
        /// The query editor is built in the constructor rather than the designer, and it is placed
        /// into splitContainer1.Panel1.
        /// </summary>
        private readonly TextEditorControl m_queryField;

        #endregion

        #region Свойства

        /// <summary>
        /// Последнее имя базы данных, с которой работал малый
        /// </summary>
        public string LastDb { get; set; }

        /// <summary>
        /// Признак состояния - выполняется запрос
        /// </summary>
        public bool InWork
        {
            get
            {
                bool fRes;
                // The lock makes reads and writes of the flag consistent between the UI thread and
                // the BackgroundWorker thread, which sets it in DoWork.
                lock (m_inWorkLock)
                {
                    fRes = m_inWork;
                }
                return fRes;
            }
            set
            {
                lock (m_inWorkLock)
                {
                    m_inWork = value;
                }
            }
        }

        /// <summary>
        /// Font given to every grid that UpdateGridView creates. It starts as the editor's font and
        /// is replaced by SetFont.
        /// </summary>
        public Font DefFont { get; set; }

        /// <summary>
        /// Путь к файлу в котором хранится запрос
        /// </summary>
        public string FileName { get; set; }

        #endregion

        #region События

        /// <summary>Отработал запрос</summary>
        public event QueryDoneHandler QueryDone;

        #endregion

        #region Конструкторы

        public FormSQLQueryTabForm()
        {
            // InitializeComponent must run first, because the editor is added to splitContainer1,
            // which only exists after it.
            this.InitializeComponent();
            var queryField = new TextEditorControl();
            queryField.Dock = DockStyle.Fill;
            queryField.IndentStyle = IndentStyle.Smart;
            this.m_queryField = queryField;
            this.splitContainer1.Panel1.Controls.Add(m_queryField);

            DefFont = m_queryField.Font;
            // The Timer here is the Windows Forms one, so TimerTick runs on the UI thread and may
            // update the status bar directly. It ticks every 50 ms.
            m_timer.Interval = 50;
            m_timer.Tick += this.TimerTick;
        }

        #endregion

        #region Методы

        private void FormSqlQueryTabFormLoad(object sender, EventArgs e)
        {
            this.LoadSyntaxHighlighter();
            this.BindEvents();
            // The progress panel stays hidden until a query starts; TimerTick and ExecuteQuery
            // show it again.
            this.statusBar.Panels[PROGRESS_KEY].Visible = false;
        }

        #region Работа с syntax highlighter

        private void LoadSyntaxHighlighter()
        {
            // The provider is registered before the lookup so that FindHighlighter can resolve the
            // "SQL" mode from the resources.
            HighlightingManager.Manager.AddSyntaxModeFileProvider(new SyntaxModeResourcesFileProvider());
            var highlighter = HighlightingManager.Manager.FindHighlighter("SQL");
            this.m_queryField.Document.HighlightingStrategy = highlighter;
        }

        #endregion

        #region Работа с queryField

        private void BindEvents()
        {
            // The handlers are attached to the inner TextArea, not the outer control, because that
            // is where the mouse and key events are raised.
            this.m_queryField.ActiveTextAreaControl.TextArea.MouseUp += this.QueryFieldMouseUp;
            this.m_queryField.ActiveTextAreaControl.TextArea.TextChanged += this.QueryFieldTextChanged;
            this.m_queryField.ActiveTextAreaControl.TextArea.KeyDown += this.QueryFieldKeyDown;
            this.m_queryField.ActiveTextAreaControl.TextArea.KeyUp += this.QueryFieldKeyUp;
        }

        private void QueryFieldShowCoords()
        {
            this.statusBar.Panels["Position"].Text = string.Format(
                "Ln:{0}  Col:{1}",
                m_queryField.ActiveTextAreaControl.Caret.Line,
                m_queryField.ActiveTextAreaControl.Caret.Column);
        }

        private void QueryFieldMouseUp(object sender, MouseEventArgs e)
        {
            this.QueryFieldShowCoords();
        }

        private void QueryFieldTextChanged(object sender, EventArgs e)
        {
            this.QueryFieldShowCoords();
        }

        private void QueryFieldKeyDown(object sender, KeyEventArgs e)
        {
            this.QueryFieldShowCoords();

            // Ctrl+A selects the whole document through the editor's own action; the method
            // returns so the Tab handling below does not run.
            if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
            {
                new SelectWholeDocument().Execute(this.m_queryField.ActiveTextAreaControl.TextArea);
                return;
            }

            // Only plain Tab and Shift+Tab on a selection go on to re-indent it; without a
            // selection the editor handles the key itself.
            if (e.KeyCode != Keys.Tab || (e.Modifiers != Keys.None && e.Modifiers != Keys.Shift)
                || !this.m_queryField.ActiveTextAreaControl.SelectionManager.HasSomethingSelected)
            {
                return;
            }

            this.m_queryField.SuspendLayout();
            // Only the first selection is re-indented. The start position is saved so the block
            // can be re-selected after its text is replaced.
            var selection = this.m_queryField.ActiveTextAreaControl.TextArea.SelectionManager.SelectionCollection[0];
            var startPos = selection.StartPosition;
            string newText;

            if (e.Modifiers == Keys.None)
            {
                // Multiline mode makes ^ match at each line start, and the pattern only matches
                // lines that end with a line break. Each matched line gets a tab in front:
                // "a\nb\n" becomes "\ta\n\tb\n".
                var regex = new Regex(@"^.*(?:\r\n|\n)", RegexOptions.Multiline);
                newText = regex.Replace(selection.SelectedText, "\t$0");
            }
            else
            {
                // This removes one leading tab, or one to eight leading spaces, from each line
                // that ends with a line break. For example, "    x\n" becomes "x\n" and "\t\ty\n"
                // becomes "\ty\n".
                var regex = new Regex(@"^(?:\t| {1,8})(.*(?:\r\n|\n))", RegexOptions.Multiline);
                newText = regex.Replace(selection.SelectedText, @"$1");
            }

            this.ReplaceSelectedText(newText);
            selection.StartPosition = startPos;
            // After the insert, the caret sits at the end of the new text, so selecting from the
            // saved start to the caret selects the re-indented block again.
            this.m_queryField.ActiveTextAreaControl.TextArea.SelectionManager.SetSelection(startPos, this.m_queryField.ActiveTextAreaControl.TextArea.Caret.Position);

            // This keeps the editor from also inserting a tab character over the block it just
            // replaced.
            e.SuppressKeyPress = true;
            this.m_queryField.ResumeLayout();
        }

        private void ReplaceSelectedText(string text)
        {
            var textArea = this.m_queryField.ActiveTextAreaControl.TextArea;
            // Removing and inserting are grouped so that a single undo restores the original
            // selection text; the finally block closes the group even if the insert throws.
            textArea.Document.UndoStack.StartUndoGroup();

            try
            {
                if (textArea.SelectionManager.HasSomethingSelected)
                {
                    // The caret is moved to the selection start before deleting, so InsertString
                    // puts the new text where the old text was.
                    textArea.Caret.Position = textArea.SelectionManager.SelectionCollection[0].StartPosition;
                    textArea.SelectionManager.RemoveSelectedText();
                }

                textArea.InsertString(text);
            }
            finally
            {
                textArea.Document.UndoStack.EndUndoGroup();
            }
        }

        private void QueryFieldKeyUp(object sender, KeyEventArgs e)
        {
            this.QueryFieldShowCoords();
        }

        #endregion

        #region Выполнение запроса

        public void CancelExecute()
        {
            // This acts only while a query runs and no cancel is pending already. Repeated calls
            // therefore send one CancelAsync per run.
            if (this.InWork && !this.bgWorker.CancellationPending)
            {
                this.m_fBreak = true;
                this.bgWorker.CancelAsync();
            }
        }

        public void ExecuteQuery(FormSQLQuery.QueryResultsMode resultsMode, string database)
        {
            // DoWork reads this database name; after a successful run it is replaced by the name
            // the server result reports.
            LastDb = database;
            
            // Отображаем все что выделено, если нет выделения, то все окно
            this.m_queryText = this.m_queryField.ActiveTextAreaControl.SelectionManager.SelectedText;
            if (string.IsNullOrEmpty(m_queryText))
            {
                this.m_queryText = m_queryField.Text;
            }

            // The message box and text view are cleared so that output from the previous run is
            // not visible while the new one runs.
            this.resultMessages.Text = string.Empty;
            this.resultText.Visible = false;
            this.resultText.Text = string.Empty;

            this.Mode = resultsMode;
            this.m_startQuery = DateTime.Now;
            this.m_timer.Start();
            // Set before the worker starts, so a cancel right after the start is not lost.
            this.m_fBreak = false;
            this.InWork = true;
            // RunWorkerAsync throws if the worker is still busy. A second ExecuteQuery made before
            // the previous run finishes does not start.
            this.bgWorker.RunWorkerAsync();
            this.statusBar.Panels[PROGRESS_KEY].Visible = true;
            this.m_statusText = @"Выполнение запроса.";
            this.statusBar.Panels[MAIN_KEY].Text = m_statusText;
        }

        private void BgWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // The pending cancel is checked only here, before the query starts. Once ExecQuery is
            // called, it runs to completion even if a cancel arrives.
            if (this.bgWorker.CancellationPending)
            {
                return;
            }

            this.InWork = true;
            try
            {
                // This runs on a worker thread. Its results reach the UI only through the fields
                // set below, which RunWorkerCompleted reads after DoWork returns.
                var infoResult = DBServerOperationsController.ExecQuery(LastDb, m_queryText);
                if (!infoResult.Success)
                {
                    // A failed result is turned into an exception so that it takes the same path
                    // as any other error in the catch block.
                    throw new Exception(infoResult.InfoMessage.Replace("\n", Environment.NewLine));
                }

                this.m_resultsData = infoResult.Data;
                this.m_errorQuery = false;
                // Server messages use "\n"; replacing it with Environment.NewLine makes the
                // multiline editors show real line breaks.
                this.m_resultsMessages = infoResult.InfoMessage.Replace("\n", Environment.NewLine);
                LastDb = infoResult.DbName;
                // The elapsed time is a TimeSpan measured from the start stamp taken in
                // ExecuteQuery.
                this.m_statusText = string.Format(@"Запрос выполнен успешно. Время выполнения: {0}", (DateTime.Now - this.m_startQuery));
            }
            catch (Exception ex)
            {
                // Clearing the data makes RunWorkerCompleted select the message tab and makes the
                // grid or text views show nothing.
                this.m_resultsData = null;
                this.m_errorQuery = true;
                this.m_resultsMessages = string.Format(@"Query executing error. {0}{1}", Environment.NewLine, ex.Message);
                this.m_statusText = @"Запрос выполнен с ошибкой.";
            }
        }

        private void BgWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The progress bar is reset and hidden, and the timer is stopped, so the next run
            // starts from a still bar at its start value.
            this.statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.Value = 0;
            this.statusBar.Panels[PROGRESS_KEY].Visible = false;
            this.InWork = false;
            this.m_timer.Stop();

            // On a user cancel, the message and status text are replaced by the interrupted
            // notice. Any data the finished query returned is still rendered.
            if (m_fBreak)
            {
                m_resultsMessages = m_statusText = @"Выполнение запроса прервано.";
                this.ShowResults(this.m_resultsData);
                tabController.Tabs["message"].Selected = true;
            }
            else if (!e.Cancelled)
            {
                this.ShowResults(this.m_resultsData);
                // When a query returns data, the result tab is shown; when there is no data, the
                // message tab is shown, since errors and informational output appear there.
                if (m_resultsData == null)
                {
                    tabController.Tabs["message"].Selected = true;
                }
                else
                {
                    tabController.Tabs["result"].Selected = true;
                }
            }

            // QueryDone is raised on every completion, whether the run succeeded, failed or was
            // interrupted.
            if (QueryDone != null)
            {
                QueryDone(this, EventArgs.Empty);
            }
        }

        private void TimerTick(object sender, EventArgs e)
        {
            if (!this.statusBar.Panels[PROGRESS_KEY].Visible)
            {
                this.statusBar.Panels[PROGRESS_KEY].Visible = true;
            }

            // Each tick moves the bar forward one segment. With the designer values (segment 10,
            // maximum 200), the bar goes 0, 10 … 200, and the next tick wraps it to Minimum, so
            // one sweep takes about 21 ticks, roughly a second.
            var iNewValue = this.statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.Value + this.statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.SegmentWidth;
            if (iNewValue > this.statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.Maximum)
            {
                iNewValue = this.statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.Minimum;
            }

            this.statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.Value = iNewValue;
            // The main panel shows the live elapsed time until RunWorkerCompleted puts the final
            // status text there.
            this.statusBar.Panels[MAIN_KEY].Text = string.Format(@"Выполняется запрос: {0}", DateTime.Now - this.m_startQuery);
        }

        #endregion

        #region Отображение результата запроса

        private void ShowResults(DataSet data)
        {
            try
            {
                // The status text is set before rendering, so it stays visible even if rendering
                // throws and the catch block reports that error.
                this.statusBar.Panels[MAIN_KEY].Text = this.m_statusText;

                // Grid is also the fallback for any Mode value not listed here.
                switch (Mode)
                {
                    case FormSQLQuery.QueryResultsMode.Text:
                        this.resultText.Text = this.UpdateTextView(data);
                        this.resultText.Visible = true;
                        break;
                    case FormSQLQuery.QueryResultsMode.File:
                        this.UpdateFileView(data);
                        break;
                    case FormSQLQuery.QueryResultsMode.Grid:
                    default:
                        this.UpdateGridView(data);
                        break;
                }
            }
            catch (Exception exc)
            {
                // A rendering failure is logged and reported to the user; the query itself is not
                // affected.
                Loggers.Main.Error(@"Ошибка отображения результатов запроса. ", exc);
                ChooseBox.Show(@"Ошибка отображения результатов запроса.", @"Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
            }
        }

        /// <summary>
        /// Сохранение результатов в файл
        /// </summary>
        /// <param name="dataset">Результат запроса</param>
        private void UpdateFileView(DataSet dataset)
        {
            // The text is built first, even on error, because UpdateTextView also switches to the
            // text layout and fills the message tab. It returns null when there are no tables, and
            // in that case nothing is saved.
            var text = this.UpdateTextView(dataset);

            if (this.m_errorQuery)
            {
                ChooseBox.Show(@"Ошибка выполнения запроса. Не могу сохранить в файл.", @"Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
                return;
            }

            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var saveFileDialog = new SaveFileDialog
            {
                InitialDirectory = @"c:\",
                FileName = string.Format(@"Report_{0}.rpt", DateTime.Now.ToString(@"yyyyMMddhhmm")),
                DefaultExt = @".rpt",
                Filter = @"Report files (*.rpt)|*.rpt|All files (*.*)|*.*",
                FilterIndex = 1,
                RestoreDirectory = true
            };

            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            FileStream myStream = null;
            try
            {
                // OpenFile creates or overwrites the file the user chose. The stream is closed in
                // the finally block, whether the write succeeds or fails.
                myStream = (FileStream)saveFileDialog.OpenFile();

                // myStream is the file you want to write into.
                var sbuffer = Encoding.Default.GetBytes(text);
                myStream.Write(sbuffer, 0, sbuffer.Length);
            }
            catch (Exception ex)
            {
                Loggers.Main.Error(@"Ошибка сохранения файла. ", ex);
                ChooseBox.Show(string.Format(@"Ошибка сохранения файла: {0}", ex.Message), @"Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
            }
            finally
            {
                if (myStream != null)
                {
                    myStream.Close();
                }
            }
        }

        private void UpdateGridView(DataSet data)
        {
            this.resultText.Visible = false;
            this.resultText.Enabled = false;
            this.panelResult.Enabled = true;
            this.panelResult.Visible = true;
            // Grids from the previous run are removed before new ones are added, so each run shows
            // only its own tables.
            this.panelResult.Controls.Clear();
            this.resultMessages.Text = this.m_resultsMessages;

            if (data == null || data.Tables.Count == 0)
            {
                return;
            }

            // Each grid gets an equal share of the panel height, but never less than 200 pixels.
            // For example, with a 173-pixel panel, one table gets 200, and with four tables, 43
            // becomes 200. AutoScroll on the panel lets the stack overflow and scroll.
            var iHeight = this.panelResult.Height / data.Tables.Count;
            if (iHeight < 200)
            {
                iHeight = 200;
            }

            // With Dock set to Top, a control added later docks above one added earlier. Walking
            // the tables from last to first therefore puts table 0 at the top, with each grid
            // followed by its own splitter.
            for (var i = data.Tables.Count - 1; i >= 0; i--)
            {
                var curTable = data.Tables[i];
                var curControl = new DataGridView
                {
                    ScrollBars = ScrollBars.Both,
                    BorderStyle = BorderStyle.Fixed3D,
                    Dock = DockStyle.Top,
                    Location = new Point(0, 0),
                    Size = new Size(200, iHeight)
                };

                curControl.CellFormatting += GridViewCellFormatting;
                // The columns are built by hand with text-box cells, so every value, byte arrays
                // included, is displayed as text through GridViewCellFormatting.
                curControl.AutoGenerateColumns = false;
                foreach (DataColumn column in curTable.Columns)
                {
                    var dataGridViewColumn = new DataGridViewColumn(new DataGridViewTextBoxCell())
                    {
                        Name = column.ColumnName,
                        DataPropertyName = column.ColumnName,
                        Width = 100
                    };
                    curControl.Columns.Add(dataGridViewColumn);
                }

                curControl.DataSource = curTable;
                curControl.ReadOnly = true;
                curControl.AllowUserToAddRows = false;
                curControl.Font = this.DefFont;
                curControl.CellEnter += this.GridViewCellEnter;

                var splitter = new Splitter
                {
                    BorderStyle = BorderStyle.Fixed3D,
                    Dock = DockStyle.Top,
                    Location = new Point(0, iHeight),
                    Size = new Size(20, 3),
                    MinExtra = 0
                };

                panelResult.Controls.Add(splitter);
                panelResult.Controls.Add(curControl);
            }
        }

        private void GridViewCellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // DataSource is always the DataTable that UpdateGridView assigned. The indices are
            // shown 1-based; for example, the first cell of a 5-row table reads "Строка 1/5".
            var dt = (DataTable)((DataGridView)sender).DataSource;
            this.statusBar.Panels[MAIN_KEY].Text = string.Format(@"{0}: Строка {1}/{2}, Колонка {3}/{4}", dt.TableName, e.RowIndex + 1, dt.Rows.Count, e.ColumnIndex + 1, dt.Columns.Count);
        }

        private static string ByteArrayToHex(byte[] data)
        {
            // Each byte becomes two uppercase hex digits after "0x". For example, {0x0A, 0xFF}
            // gives "0x0AFF", and an empty array gives just "0x".
            var sb = new StringBuilder("0x");
            for (long i = 0; i < data.LongLength; i++)
            {
                sb.AppendFormat("{0:X2}", data[i]);
            }

            return sb.ToString();
        }

        private static void GridViewCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value == null)
            {
                return;
            }

            if (e.Value.GetType() == typeof(byte[]))
            {
                var byteArray = (byte[])e.Value;
                // An array of up to 64 bytes is shown as hex, which is at most 130 characters; a
                // longer array shows only its length.
                if (byteArray.LongLength <= MAX_VIEWED_BYTES_ARRAY)
                {
                    e.Value = ByteArrayToHex(byteArray);
                }
                else
                {
                    e.Value = string.Format(@"[Массив байт] Размер: {0}", byteArray.LongLength);
                }

                // FormattingApplied tells the grid the value is already display text, so it does
                // no further conversion.
                e.FormattingApplied = true;
            }
            else
                if (e.Value == DBNull.Value)
                {
                    // Database nulls are shown as a gray "NULL", so they can be told apart from
                    // empty strings.
                    e.Value = @"NULL";
                    e.CellStyle.ForeColor = Color.DarkGray;
                    e.FormattingApplied = true;
                }
        }

        private string UpdateTextView(DataSet data)
        {
            this.panelResult.Visible = false;
            this.panelResult.Enabled = false;

            this.resultText.Enabled = true;
            this.resultText.Visible = true;
            this.resultText.Text = string.Empty;

            var result = new StringBuilder();
            this.resultMessages.Text = this.m_resultsMessages;

            if (data == null || data.Tables.Count == 0)
            {
                return null;
            }

            foreach (DataTable curTable in data.Tables)
            {
                var iColCount = curTable.Columns.Count;
                var iRowCount = curTable.Rows.Count;

                var cellWidth = new int[iColCount];

                for (var cellWidthIndx = 0; cellWidthIndx < iColCount; cellWidthIndx++)
                {
                    if (curTable.Columns[cellWidthIndx].DataType == typeof(byte[]))
                    {
                        // A byte[] column gets a fixed width of 66, which fits "0x" plus the hex
                        // of up to 32 bytes.
                        cellWidth[cellWidthIndx] = MAX_VIEWED_BYTES_ARRAY + 2;
                    }
                    else
                    {
                        for (var colIndx = 0; colIndx < iRowCount; colIndx++)
                        {
                            // Widths are measured on the same text the rows print: "NULL" for
                            // database nulls, otherwise ToString.
                            var val = curTable.Rows[colIndx][cellWidthIndx] == DBNull.Value
                                          ? @"NULL"
                                          : curTable.Rows[colIndx][cellWidthIndx].ToString();

                            cellWidth[cellWidthIndx] = Math.Max(cellWidth[cellWidthIndx], val.Length);
                            // This takes the caption into account only when the table has rows.
                            // For a table with no rows, the header loop below still widens each
                            // column to its caption.
                            cellWidth[cellWidthIndx] = Math.Max(cellWidth[cellWidthIndx], curTable.Columns[cellWidthIndx].Caption.Length);
                        }
                    }
                }

                string val1;
                for (var i = 0; i < iColCount; i++)
                {
                    val1 = curTable.Columns[i].Caption;
                    result.Append(val1);

                    cellWidth[i] = Math.Max(cellWidth[i], val1.Length);

                    // Each column is padded to its width plus two spaces. For example, caption
                    // "Id" over the values "1" and "42" gives width 2, so the header is "Id" plus
                    // 2 spaces and the value "1" is followed by 3 spaces.
                    var iNumToInsert = cellWidth[i] - val1.Length + 2;
                    val1 = new string(' ', iNumToInsert);
                    result.Append(val1);
                }

                result.Append(Environment.NewLine);

                for (var i = 0; i < iColCount; i++)
                {
                    // The dashed underline matches each column's width, with the same two-space
                    // gap.
                    val1 = new string('-', cellWidth[i]);
                    result.Append(val1);

                    val1 = new string(' ', 2);
                    result.Append(val1);
                }

                result.Append(Environment.NewLine);

                for (var curRow = 0; curRow < iRowCount; curRow++)
                {
                    for (var i = 0; i < iColCount; i++)
                    {
                        if (curTable.Rows[curRow][i].GetType() == typeof(byte[]))
                        {
                            var byteArray = (byte[])curTable.Rows[curRow][i];

                            // The test doubles the length because each byte prints as two hex
                            // digits. Up to 32 bytes fits the 66 reserved columns; for example, 32
                            // bytes gives 2 + 64 = 66 characters. Longer arrays print their size
                            // instead.
                            if (byteArray.LongLength * 2 <= MAX_VIEWED_BYTES_ARRAY)
                            {
                                val1 = ByteArrayToHex(byteArray);
                            }
                            else
                            {
                                val1 = string.Format(@"[Массив байт] Размер: {0}", byteArray.LongLength);
                            }
                        }
                        else
                        {
                            // Trailing line breaks are trimmed so that a value ending in a newline
                            // does not split its row.
                            val1 = curTable.Rows[curRow][i] == DBNull.Value ? @"NULL" : curTable.Rows[curRow][i].ToString().TrimEnd('\r', '\n');
                        }

                        result.Append(val1);

                        var iNumToInsert = cellWidth[i] - val1.Length + 2;
                        val1 = new string(' ', iNumToInsert);

                        result.Append(val1);
                    }

                    result.Append(Environment.NewLine);
                }

                result.Append(Environment.NewLine);
                // Every table ends with a row count and a blank line, which separate it from the
                // next table.
                result.Append(string.Format(@"({0} row(s) affected)", curTable.Rows.Count));
                result.Append(Environment.NewLine);
                result.Append(Environment.NewLine);
            }

            return result.ToString();
        }
        #endregion

        /// <summary>
        /// Установка шрифта формы
        /// </summary>
        public void SetFont(Font font)
        {
            // The new font applies to the editor, the message box, the text view and any grids
            // created later; grids already shown keep their font.
            this.DefFont = font;
            this.m_queryField.Font = this.DefFont;
            this.resultMessages.Font = this.DefFont;
            this.resultText.Font = this.DefFont;
        }

        /// <summary>
        /// Установка запроса
        /// </summary>
        public void SetQuery(string query)
        {
            // This replaces the whole editor text. GetQuery also returns the whole text, whatever
            // is selected.
            m_queryField.Text = query;
        }

        /// <summary>
        /// Получение запроса
        /// </summary>
        public string GetQuery()
        {
            return m_queryField.Text;
        }

        #endregion
    }
}
