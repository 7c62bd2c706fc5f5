/*
 * Dialog that creates or edits a scheduled job: a name, a command text, a target database, an
 * enabled flag and a schedule made of integer codes (freq_type, freq_interval, subday settings,
 * active dates and times). On Load, Initialize builds the schedule-type table m_type and starts a
 * background load. DoInitCompleted fills the combos, and for an existing job InitJob maps the
 * stored codes back onto the controls. btOK_Click validates the input and turns the controls into
 * codes, and a second background operation saves them. InitJob and btOK_Click must keep the same
 * code mappings, and m_type order must match both the cbType items and the tab pages.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabs;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Controls;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using ChooseIcons = Allabex.Core.Utils.ChooseIcons;


namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Форма добавления или изменения задачи
    /// </summary>
    public partial class FormAddEditJob : Form, IUIElementCreationFilter
    {
        /// <summary>
        /// Help topic ids. Each constructor adds ".htm" to one of these and registers the result
        /// with HelpManager. The two help handlers at the end of the class then show that topic.
        /// </summary>
        private const string HELP_ID_NEW = "260102010201";
        private const string HELP_ID_EDIT = "260102010202";

        /// <summary>
        /// Добавляем задачу или редактируем
        /// </summary>
        protected bool IsNewJob { get { return string.IsNullOrEmpty(m_jobId); } }
        /// <summary>
        /// The name typed in tbJobName. SaveTaskCompleted sets it only after a successful save, so
        /// callers should read it only when the dialog returns OK; otherwise it stays null.
        /// </summary>
        public string NewJobName { get; private set; }
        /// <summary>
        /// Id of the job being edited. An empty value, or null passed to the editing constructor,
        /// makes IsNewJob true. That selects CreateJob instead of EditJob and skips loading a
        /// stored job.
        /// </summary>
        readonly string m_jobId = "";

        /// <summary>
        /// Название выбранной задачи. В случае редактирования
        /// </summary>
        private string m_jobName= "";

        /// <summary>
        /// Конструктор формы задачи для редактирования
        /// </summary>
        public FormAddEditJob(string jobId)
        {
            // Controls must exist before help is attached. m_jobId is only stored here; nothing
            // reads it until Load runs Initialize.
            InitializeComponent();
            m_jobId = jobId;
            HelpManager.SetShowHelpTopic(this, String.Format("{0}.htm", HELP_ID_EDIT));
        }

        /// <summary>
        /// Конструктор формы задачи для создания задачи
        /// </summary>
        public FormAddEditJob()
        {
            InitializeComponent();
           
            // Creation mode leaves m_jobId at its empty initializer, so IsNewJob is true.
            HelpManager.SetShowHelpTopic(this, String.Format("{0}.htm", HELP_ID_NEW));
        }


        
        /// <summary>
        /// Инициализация формы
        /// </summary>
        private void Initialize()
        {
            // The caption is reset from IsNewJob and replaces the designer text, so a new job gets
            // its own caption.
            if (IsNewJob) { Text = "Создание задания"; }
            else { Text = "Редактирование задания"; }

            // Routes tab-control element creation through BeforeCreateChildElements below.
            ultraTabControl1.CreationFilter = this;

            // Each entry is {display text, whether the intra-day group is shown, code name used by
            // btOK_Click, freq_type code}. The key is also the cbType index and the tab index, so
            // keys must stay 0..5 in tab order.
            m_type = new Hashtable();
            m_type[0] = new object[] { "Ежедневно", true, "Daily", 4, };
            m_type[1] = new object[] { "Еженедельно", true, "Weekly", 8, };
            // Monthly stores 0 because btOK_Click never reads this slot for it; it picks 0x10 or
            // 0x20 from the radio buttons instead.
            m_type[2] = new object[] { "Ежемесячно", true, "Monthly", 0, };
            m_type[3] = new object[] { "Однократно", false, "Once", 1, };
            m_type[4] = new object[] { "При старте SQLServerAgent", false, "SQLServerAgent", 64, };
            m_type[5] = new object[] { "При простое", false, "Idle", 128, };

            // DoInit fetches the data in the background, and DoInitCompleted applies it once the
            // operation completes. No failure callback is passed, so DoInit reports errors by
            // nulling its result instead of throwing.
            m_initBgHandler = MTManager.GetBGHandler(BGHandlerTypes.SilentBackground, this, 109,
                new BackgroundHelper(DoInit),
                new OnCompletedCommand(DoInitCompleted)
                , null
                );
            // With no handler the form stays usable but empty: cbType and cbDatabase get no items,
            // no job is loaded, and no controls were disabled.
            if (m_initBgHandler == null) { return; }

            // Controls are disabled while loading. The returned array is kept in m_skipControls
            // and passed back on every later re-enable, including those after saving.
            m_skipControls=Utils.SetChildsEnabled(this,false,null);
            m_initBgHandler.ExecuteOperation("Пожалуйста подождите, идет получение параметров задания...");
        }

        /// <summary>
        /// Получение параметров в бекграунде
        /// </summary>
        private bool DoInit(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // The result is a two-slot array: [0] the database DataTable, [1] the job DataSet,
            // which stays null for a new job.
            var ret = new object[2];
            result = ret;
            try
            {
                ret[0] = DBServerOperationsController.GetDataBaseNameList();
                if (!IsNewJob)
                {
                    ret[1] = DBServerOperationsController.GetJob(m_jobId);
                }
            }
            catch (Exception exception)
            {
                Loggers.Main.Error("Ошибка получения списка БД. ", exception);
                // A failure in either fetch replaces the whole result with null, which
                // DoInitCompleted checks. The method still returns true.
                result = null;
            }
            return true;
        }

        /// <summary>
        /// Завершение инициализации
        /// </summary>
        private void DoInitCompleted(object sender, CompleteState state)
        {
            // Controls are re-enabled before the result check, so after a failed load the form
            // stays editable with empty combos.
            Utils.SetChildsEnabled(this, true, m_skipControls);

            var result = m_initBgHandler.Result as object[];
            if (result == null)
            {
                Loggers.Main.Error("Ошибка получения списка БД. Не инициализированы данные.");
                return;
            }
            var dtDB = (DataTable) result[0];

            foreach (DataRow row in dtDB.Rows)
            {
                // Each row's "name" column is trimmed and added as plain text. InitJob later finds
                // the job's database by exact match against these strings.
                cbDatabase.Items.Add(((string) row["name"]).Trim());
            }

            // Items are added in m_type key order, so cbType item i maps back to m_type[i].
            for (int i = 0; i < m_type.Count; i++) { cbType.Items.Add(((object[])(m_type[i]))[0]); }
            
            // Setting SelectedIndex fires cbType_SelectedIndexChanged, which shows the Daily tab
            // and the intra-day group. The other combos get their first item so that btOK_Click's
            // index checks pass for a new job.
            cbType.SelectedIndex = 0;
            cbDailyFreq_more_subday_type.SelectedIndex = 0;
            
            cbMonthlyFreqRelativeInterval.SelectedIndex = 0;
            cbMonthlyRelativeInterval.SelectedIndex = 0;
            
            //если задача редактируется проставляем параметры в форму
            if (IsNewJob) return;
            // Runs only when editing, with result[1] as the job DataSet. The combos must be filled
            // first, because InitJob selects items both by index and by text.
            InitJob((DataSet)result[1]);
        }
   

        #region Параметры формы checkbox


        /// <summary>
        /// Инициализация задачи при редактировании
        /// </summary>
        private void InitJob(DataSet result)
        {
            //получаем информацию о шаге задачи 
            //и ставим описание на закладке общее
            var cmd = new CultureInfo("ru-RU");
            // Tables[1] holds the job step (name, command, database). With no step row these
            // controls keep their defaults and m_jobName stays empty. All ParseExact calls below
            // use the ru-RU culture in cmd with purely numeric formats.
            if (result.Tables[1].Rows.Count > 0)
            {
                DataRow row = result.Tables[1].Rows[0];
                // The loaded name is kept in m_jobName as the original name. It is passed to
                // EditJob next to whatever the user types.
                m_jobName = tbJobName.Text = row["step_name"].ToString();
                uteCmd.Text = row["cmd"].ToString();
                // A database missing from the loaded list leaves the selection unchanged.
                int dbIndex = cbDatabase.FindStringExact(row["database_name"].ToString());
                if (dbIndex != -1) cbDatabase.SelectedIndex = dbIndex;

            }

            // Tables[2] holds the schedule. Without a row the form keeps the defaults from
            // DoInitCompleted, including the Daily type.
            if (result.Tables[2].Rows.Count == 0) return;

            DataRow scheduleRow = result.Tables[2].Rows[0];

            // Only a stored value of exactly 1 checks the box.
            cbEnabled.Checked = ((int)scheduleRow["enabled"] == 1);

            //получаем тип задачи
            int freq_type = (int)scheduleRow["freq_type"];

            //в соответствии с типом заполняем параметры
            switch (freq_type)
            {
                // Once: active_start_time is an HHmmss integer padded by D6, so 93000 becomes
                // "093000" and parses to 09:30:00.
                case 1:
                    {
                        cbType.SelectedIndex = 3;
                        dtpOnce_StartTime.Value = DateTime.ParseExact(((int)scheduleRow["active_start_time"]).ToString("D6"), "HHmmss", cmd);
                        break;
                    }
                // Daily: freq_interval holds the step in days.
                case 4:
                    {
                        cbType.SelectedIndex = 0;
                        numDaily_Interval.Value = (int)scheduleRow["freq_interval"];

                        //других параметров  при ежедневном повторении нет 
                        break;
                    }
                // Weekly: freq_recurrence_factor is the week step and freq_interval a day bitmask,
                // Sunday 1, Monday 2 up to Saturday 64. btOK_Click builds it with the same
                // mapping.
                case 8:
                    {
                        cbType.SelectedIndex = 1;
                        numWeekly_Interval.Value = (int)scheduleRow["freq_recurrence_factor"];

                        int freq_interval = (int)scheduleRow["freq_interval"];
                        // Every masked bit from Monday on is worth 2 or more, so "> 1" means the
                        // bit is set; Sunday's bit is 1, hence "> 0" below. Example: 42 = 2 + 8 +
                        // 32 checks Monday, Wednesday and Friday.
                        cbWeekly_1.Checked = ((freq_interval & 2) > 1);
                        cbWeekly_2.Checked = ((freq_interval & 4) > 1);
                        cbWeekly_3.Checked = ((freq_interval & 8) > 1);
                        cbWeekly_4.Checked = ((freq_interval & 16) > 1);
                        cbWeekly_5.Checked = ((freq_interval & 32) > 1);
                        cbWeekly_6.Checked = ((freq_interval & 64) > 1);
                        cbWeekly_7.Checked = ((freq_interval & 1) > 0);
                        break;
                    }
                // Monthly on a fixed day: freq_interval is the day of the month and
                // freq_recurrence_factor the month step.
                case 16:
                    {
                        //ежемесячное повторение в конкретные даты
                        cbType.SelectedIndex = 2;
                        rbMonthly.Checked = true;

                        numMonthly_Interval.Value = (int)scheduleRow["freq_interval"];
                        numMonthly_MonthInterval.Value = (int)scheduleRow["freq_recurrence_factor"];

                        break;
                    }
                // Monthly relative: freq_interval is a 1-based index into
                // cbMonthlyRelativeInterval's ten items (1 Sunday through 7 Saturday, 8 day, 9
                // weekday, 10 weekend day). This is the inverse of btOK_Click's SelectedIndex + 1.
                case 32:
                    {
                        //ежемесячное(повторение в относительные дни)
                        cbType.SelectedIndex = 2;
                        rbMonthlyRelative.Checked = true;

                        numMonthlyRelative_MonthInterval.Value = (int)scheduleRow["freq_recurrence_factor"];
                        cbMonthlyRelativeInterval.SelectedIndex = (int)scheduleRow["freq_interval"] - 1;

                        int freq_relative_interval = (int)scheduleRow["freq_relative_interval"];
                        // A single bit 1, 2, 4, 8 or 16 maps to indexes 0..4 (first, second,
                        // third, fourth, last). Any other value gives -1, no selection, which
                        // btOK_Click then rejects.
                        cbMonthlyFreqRelativeInterval.SelectedIndex = freq_relative_interval == 0x10 ? 4 :
                                                                     freq_relative_interval == 0x08 ? 3 :
                                                                     freq_relative_interval == 0x04 ? 2 :
                                                                     freq_relative_interval == 0x02 ? 1 :
                                                                     freq_relative_interval == 0x01 ? 0 : -1;

                        break;
                    }
                // The agent-start and idle types carry no further values. Their tabs are empty,
                // and cbType_SelectedIndexChanged hides the intra-day group for them.
                case 64:
                    {
                        //при старте Sql сервер агента
                        cbType.SelectedIndex = 4;
                        break;
                    }
                case 128:
                    {
                        //при простое 
                        cbType.SelectedIndex = 5;
                        break;
                    }
                default:
                    {
                        // An unknown freq_type is reported to the user and then thrown, so the
                        // date, time and subday fields below are never loaded.
                        ChooseBox.Show("Встречен неизвестный тип запуска задачи", "Ошибка", ChooseBoxButtons.Close,
                            ChooseIcons.Error);
                        throw new Exception("Встречен неизвестный тип запуска задачи");
                    }
            }

            // Dates are yyyyMMdd integers padded with D8 before parsing.
            dtpStartDate.Value = DateTime.ParseExact(((int)scheduleRow["active_start_date"]).ToString("D8"), "yyyyMMdd", cmd);

            // The end time is loaded for every type; only the repeat branch below also loads the
            // start time.
            dtpEndTime.Value = DateTime.ParseExact(((int)scheduleRow["active_end_time"]).ToString("D6"), "HHmmss", cmd);

            // A year above 9000 means "no end date", matching the 99991231 that btOK_Click writes
            // when cbEndDate is unchecked. In that case the picker just mirrors the start date.
            int endDateInt = (int)scheduleRow["active_end_date"];
            DateTime endDate = DateTime.ParseExact(endDateInt.ToString("D8"), "yyyyMMdd", cmd);
            //зануленная дата
            if (endDate.Year > 9000)
            {
                dtpEndDate.Value = dtpStartDate.Value;
                cbEndDate.Checked = false;
            }
            else
            {
                dtpEndDate.Value = endDate;
                // Checking the box fires cbEndTime_CheckedChanged, which enables dtpEndDate.
                cbEndDate.Checked = true;
            }

            //Получаем параметры повторения в течении суток
            switch ((int)scheduleRow["freq_subday_type"])
            {
                // Subday type 1 means a single run per day at active_start_time.
                case 1:
                    {
                        rbDailyFreq_once.Checked = true;
                        dtpDailyFreq_onceTime.Value = DateTime.ParseExact(((int)scheduleRow["active_start_time"]).ToString("D6"), "HHmmss", cmd);
                        break;
                    }
                case 4:
                case 8:
                    {
                        // Type 4 maps to index 0 (minutes) and 8 to index 1 (hours), mirroring
                        // btOK_Click. Any other subday type matches no case and leaves the
                        // defaults.
                        cbDailyFreq_more_subday_type.SelectedIndex = (int)scheduleRow["freq_subday_type"] == 4 ? 0 : 1;
                        numDailyFreq_more_subday_interval.Value = (int)scheduleRow["freq_subday_interval"];
                        // Checking this radio button fires rbDailyFreq_CheckedChanged, which
                        // enables the interval, unit and time-range editors.
                        rbDailyFreq_more.Checked = true;
                        dtpStartTime.Value = DateTime.ParseExact(((int)scheduleRow["active_start_time"]).ToString("D6"), "HHmmss", cmd);

                        break;
                    }
            }
        }



        /// <summary>
        /// Обработчик события загрузки формы задачи
        /// </summary>
        private void FormAddEditJob_Load(object sender, EventArgs e)
        {
            // All data loading starts here, on each Load event.
            Initialize();      
        }

        /// <summary>
        /// Обработчик состояния тип выполнения задачи
        /// </summary>
        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // при любом выборе, кроме Однократно, При старте и При простое отображаем панель шаблонного выполнения
            ultraTabControl1.SelectedTab = ultraTabControl1.Tabs[cbType.SelectedIndex];
            // The tab index and the m_type key both equal the cbType index. Slot [1] is true only
            // for Daily, Weekly and Monthly, the types that use the intra-day group.
            gbDailyFrequency.Visible = (bool)(((object[])(m_type[cbType.SelectedIndex]))[1]);
        }



        /// <summary>
        /// Обработчик состояния галочки - для установки срока действия
        /// </summary>
        private void cbEndTime_CheckedChanged(object sender, EventArgs e)
        {
            // dtpEndDate starts disabled in the designer and follows this box. btOK_Click reads it
            // only when the box is checked.
            dtpEndDate.Enabled = cbEndDate.Checked;
        }

        #endregion



        #region Сохранение задачи

        /// <summary>
        /// Обработчик события по нажатию кнопки ОК
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {

            // Only an empty name is rejected; the command and database text are passed on as they
            // are.
            if (string.IsNullOrEmpty(tbJobName.Text))
            {
                ChooseBox.Show("Необходимо заполнить наименование задачи", "Ошибка", ChooseBoxButtons.Close, ChooseIcons.Error);
                tbJobName.Focus();
                return;
            }


            #region определение основных параметров

            // 3. freq_type
            string s_freq_type = (string)(((object[])(m_type[cbType.SelectedIndex]))[2]);

            // The code comes from m_type slot [3], except for Monthly, which the radio buttons
            // split into 0x10 (fixed day) and 0x20 (relative). For relative, s_freq_type is
            // renamed MonthlyRelative so the later switches can tell the two apart.
            int freq_type;
            if (s_freq_type == "Monthly")
            {
                // Ежемесячное повторение может быть двух типов 
                // по конкретным датам
                // и по относительным
                if (rbMonthlyRelative.Checked)
                {
                    s_freq_type = "MonthlyRelative";
                    freq_type = 0x20; // относительное 
                }
                else
                {
                    freq_type = 0x10; //по конкретным датам
                }
            }
            else
            {
                freq_type = (int)(((object[])(m_type[cbType.SelectedIndex]))[3]);
            }


            // 4. freq_interval
            int freq_interval = 0;
            switch (s_freq_type)
            {
                //ежедневное
                case "Daily":
                    {
                        // freq_interval means something different per type: day step, weekday
                        // bitmask, day of month, or weekday item. It stays 0 for Once and the
                        // event types.
                        freq_interval = Convert.ToInt32(numDaily_Interval.Value);
                    }
                    break;
                //еженедельное 
                case "Weekly":
                    {
                        // One bit per checked day, Sunday 1 through Saturday 64. For example,
                        // Monday and Friday give 2 + 32 = 34. InitJob decodes the same mapping.
                        freq_interval = 
                            (cbWeekly_7.Checked ? 1 : 0) +
                            (cbWeekly_1.Checked ? 2 : 0) +
                            (cbWeekly_2.Checked ? 4 : 0) +
                            (cbWeekly_3.Checked ? 8 : 0) +
                            (cbWeekly_4.Checked ? 16 : 0) +
                            (cbWeekly_5.Checked ? 32 : 0) +
                            (cbWeekly_6.Checked ? 64 : 0);

                        // At least one day is required; the method returns before anything is
                        // saved.
                        if (freq_interval == 0)
                        {
                            ChooseBox.Show("Необходимо выбрать хоть один день недели", "Ошибка", 
                                ChooseBoxButtons.Close, ChooseIcons.Error);
                            cbWeekly_1.Focus(); 
                            return;
                        }
                    }
                    break;
                //ежемесячное
                case "Monthly":
                    {
                        //в этом случае это день выполнения даты задачи выполннять этот день каждого n месяца
                        freq_interval = Convert.ToInt32(numMonthly_Interval.Value);
                    }
                    break;
                //ежемесячное (относительное)
                case "MonthlyRelative":
                    {
                        if (cbMonthlyRelativeInterval.SelectedIndex < 0)
                        {
                            ChooseBox.Show("Необходимо корректно заполнить интервал выполнения задачи", "Ошибка",
                                ChooseBoxButtons.Close, ChooseIcons.Error);
                            
                            cbMonthlyRelativeInterval.Focus(); return;
                        }

                        // Index 0..9 becomes code 1..10; for example, the Saturday item at index 6
                        // gives 7.
                        freq_interval = cbMonthlyRelativeInterval.SelectedIndex + 1;
                    }
                    break;
            }

            // 5 freq_subday_type freq_subday_interval
            // повторение задачи в течении одного дня - начало/конец/интервал 

            int freq_subday_type = 0;
            // Both values stay 0 for Once and the event types, which have no intra-day repetition.
            int freq_subday_interval = 0;

            switch (s_freq_type)
            {
                case "Daily":
                case "Weekly":
                case "Monthly":
                case "MonthlyRelative":
                    {
                        //однократное выполнение задачи в течении суток
                        if (rbDailyFreq_once.Checked)
                        {
                            // Type 0x01 means one run per day at the once time.
                            freq_subday_type = 0x01;
                        }
                        else //кратковременное повторение
                        {
                            // The unit combo is a two-item drop-down list, so only -1 (nothing
                            // selected) fails this check.
                            if (!(cbDailyFreq_more_subday_type.SelectedIndex == 0 || cbDailyFreq_more_subday_type.SelectedIndex == 1))
                            {
                                ChooseBox.Show("Необходимо корректно заполнить интервал выполнения задачи", "Ошибка",
                                    ChooseBoxButtons.Close, ChooseIcons.Error);
                                cbDailyFreq_more_subday_type.Focus(); 
                                return;
                            }
                            
                            freq_subday_interval = Convert.ToInt32(numDailyFreq_more_subday_interval.Value);
                            // Index 0 (minutes) gives 0x04 and index 1 (hours) gives 0x08. For
                            // example, every 15 minutes is type 4 with interval 15.
                            freq_subday_type = cbDailyFreq_more_subday_type.SelectedIndex == 0 ? 0x04 : 0x08;
                        }
                    }
                    break;
            }

            //6 freq_relative_interval
            int freq_relative_interval = 0;
            if (s_freq_type == "MonthlyRelative")
            {
                if (cbMonthlyFreqRelativeInterval.SelectedIndex < 0)
                {
                    ChooseBox.Show("Необходимо корректно заполнить интервал выполнения задачи", "Ошибка",
                        ChooseBoxButtons.Close, ChooseIcons.Error);
                    cbMonthlyFreqRelativeInterval.Focus(); 
                    return;
                }
                // Index n becomes the bit 1 << n: first 1, second 2, third 4, fourth 8, last
                // (index 4) 16. This is the inverse of InitJob's mapping.
                freq_relative_interval = 1 << cbMonthlyFreqRelativeInterval.SelectedIndex;
            }

            //7 freq_recurrence_factor
            int freq_recurrence_factor = 0;
            // The step in weeks or months. Daily, Once and the event types leave it 0.
            switch (s_freq_type)
            {
                case "Weekly":
                    {
                        freq_recurrence_factor = Convert.ToInt32(numWeekly_Interval.Value);
                    }
                    break;

                case "Monthly":
                    {
                        freq_recurrence_factor = Convert.ToInt32(numMonthly_MonthInterval.Value);
                    }
                    break;
                case "MonthlyRelative":
                    {
                        freq_recurrence_factor = Convert.ToInt32(numMonthlyRelative_MonthInterval.Value);
                    }
                    break;
            }


            //8 параметры для даты и времени
            int active_end_date = 99991231;
            // No end date is written as 99991231, start time defaults to 0 and end time to 235959.
            // Types that set no times therefore cover the whole day.
            int active_start_time = 0;
            int active_end_time = 235959;

            // Dates and times are packed into integers by formatting and then converting; for
            // example, 14:05:30 gives "140530" and then 140530.
            int active_start_date = Convert.ToInt32(dtpStartDate.DateTime.ToString("yyyyMMdd"));
            if (cbEndDate.Checked)
            {
                active_end_date = Convert.ToInt32(dtpEndDate.DateTime.ToString("yyyyMMdd"));
            }

            switch (s_freq_type)
            {
                case "Daily":
                case "Weekly":
                case "Monthly":
                case "MonthlyRelative":
                    {
                        //выставляем диапазон часов 
                        if (rbDailyFreq_more.Checked)
                        {
                            // Repeat mode sends the start–end window. Once mode sends only its
                            // start time and keeps the 235959 end.
                            active_start_time = Convert.ToInt32(dtpStartTime.DateTime.ToString("HHmmss"));
                            active_end_time = Convert.ToInt32(dtpEndTime.DateTime.ToString("HHmmss"));
                        }
                        //один раз в день
                        else if (rbDailyFreq_once.Checked)
                        {
                            active_start_time = Convert.ToInt32(dtpDailyFreq_onceTime.DateTime.ToString("HHmmss"));
                        }
                    }
                    break;
                // Once takes the time from its own tab, and its date from dtpStartDate above. The
                // event types keep the defaults.
                case "Once":
                    {
                        //выставляем время однократного запуска
                        active_start_time = Convert.ToInt32(dtpOnce_StartTime.DateTime.ToString("HHmmss"));
                    }
                    break;
            }


            #endregion

            // 9
            // сохранение задачи
            if (IsNewJob)
            {
                // The arguments are positional and must stay in the order NewTaskSaving casts
                // them: name, enabled, database text, command, then ten integers from freq_type to
                // active_end_time.
                m_saveBgHandler = MTManager.GetBGHandler(BGHandlerTypes.SilentBackground, this, 104,
                    new BackgroundHelper(NewTaskSaving,
                    this.tbJobName.Text,
                    this.cbEnabled.Checked, this.cbDatabase.Text, this.uteCmd.Text,
                    freq_type, freq_interval, freq_subday_type, freq_subday_interval, freq_relative_interval, freq_recurrence_factor,
                    active_start_date, active_end_date, active_start_time, active_end_time),
                    new OnCompletedCommand(SaveTaskCompleted),
                    new OnFailedCommand(NewTaskSavingFailed)
                );
            }
            else
            {
                // EditedTaskSaving expects the job id and the original name first. The same values
                // as for creation follow, with a constant 1 placed before freq_type, which shifts
                // every later index by one.
                m_saveBgHandler = MTManager.GetBGHandler(BGHandlerTypes.SilentBackground, this, 104,
                    new BackgroundHelper(EditedTaskSaving,
                    m_jobId, m_jobName,
                    this.tbJobName.Text,
                    this.cbEnabled.Checked, this.cbDatabase.Text, this.uteCmd.Text,
                    1, freq_type, freq_interval, freq_subday_type, freq_subday_interval, freq_relative_interval, freq_recurrence_factor,
                    active_start_date, active_end_date, active_start_time, active_end_time),
                    new OnCompletedCommand(SaveTaskCompleted),
                    new OnFailedCommand(EditedTaskSavingFailed)
                   );
                
            }

            // Without a handler nothing is saved and the form stays enabled.
            if(m_saveBgHandler==null) { return; }

            // Controls stay disabled until SaveTaskCompleted or one of the failure callbacks
            // re-enables them.
            Utils.SetChildsEnabled(this,false,m_skipControls);
            m_saveBgHandler.ExecuteOperation("Пожалуйста подождите, идет сохранение параметров задания...");
        }


        private static bool NewTaskSaving(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // Runs in the background and reads only its arguments, never the controls. CreateJob's
            // return value becomes the handler's Result, which SaveTaskCompleted casts to bool.
            result = DBServerOperationsController.CreateJob((string)arguments[0], (bool)arguments[1], (string)arguments[2], (string)arguments[3], 
                (int)arguments[4], (int)arguments[5], (int)arguments[6], (int)arguments[7], (int)arguments[8], (int)arguments[9], (int)arguments[10], (int)arguments[11], (int)arguments[12], (int)arguments[13]);
            return true;
        }

        private void NewTaskSavingFailed(object sender, Exception exception)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            // On failure the form is re-enabled and stays open, so the user can correct the input
            // and try again.
            Loggers.Main.Error("Ошибка сохранения нового задания. ", exception);
            ChooseBox.Show(string.Format("Ошибка сохранения нового задания. \r\n{0}", exception.Message), "Ошибка",
                ChooseBoxButtons.Close, ChooseIcons.Error);
        }


        private static bool EditedTaskSaving(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // The casts must match the order packed in btOK_Click: id, original name, new name,
            // enabled, database, command, then eleven integers.
            result = DBServerOperationsController.EditJob((string)arguments[0], (string)arguments[1], (string)arguments[2], (bool)arguments[3], (string)arguments[4]
                , (string)arguments[5], (int)arguments[6], (int)arguments[7], (int)arguments[8], (int)arguments[9],
                (int)arguments[10], (int)arguments[11], (int)arguments[12], (int)arguments[13], (int)arguments[14],
                (int)arguments[15], (int)arguments[16]);
            return true;
        }

        private void EditedTaskSavingFailed(object sender, Exception exception)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            Loggers.Main.Error("Ошибка сохранения измененного задания. ", exception);
            ChooseBox.Show(string.Format("Ошибка сохранения задания. \r\n{0}", exception.Message), "Ошибка",
                ChooseBoxButtons.Close, ChooseIcons.Error);
        }

        /// <summary>
        /// Завершение сохранения в бгроунде
        /// </summary>
        private void SaveTaskCompleted(object sender, CompleteState state)
        {

            Utils.SetChildsEnabled(this, true, m_skipControls);

            // The saving methods store the controller's return value here. A false value leaves
            // the dialog open after the error message.
            var result = (bool)m_saveBgHandler.Result;
            if (!result)
            {
                ChooseBox.Show("Ошибка сохранения задания.",
                    "Ошибка",
                ChooseBoxButtons.Close, ChooseIcons.Error);
                
                return;
            }
            
            ChooseBox.Show("Задание успешно сохранено.",
                "Задание",
                ChooseBoxButtons.Close, ChooseIcons.Success);

            // NewJobName is set before DialogResult; assigning DialogResult closes a modal dialog,
            // so callers see the saved name.
            NewJobName = tbJobName.Text;
            DialogResult = DialogResult.OK;
        }
        
        #endregion



        private void rbDailyFreq_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by both radio buttons: the once-time editor and the repeat editors are
            // enabled opposite each other.
            dtpDailyFreq_onceTime.Enabled = rbDailyFreq_once.Checked;

            numDailyFreq_more_subday_interval.Enabled =
            cbDailyFreq_more_subday_type.Enabled =
            dtpStartTime.Enabled =
            dtpEndTime.Enabled = rbDailyFreq_more.Checked;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // Closes a modal dialog without saving, and NewJobName stays unset.
            DialogResult = DialogResult.Cancel;
        }

        #region IUIElementCreationFilter член
        /// <summary>
        /// BeforeCreateChildElements добавляет к области заголовков закладок разделительную линию
        /// </summary>
        public bool BeforeCreateChildElements(UIElement parent)
        {
            // The tab control calls this for its UI elements because Initialize registered the
            // form as its creation filter. Only the tab header area is changed.
            if (parent is TabHeaderAreaUIElement)
            {
                TabHeaderAreaUIElement tabAreaElement = parent as TabHeaderAreaUIElement;

                TabLineUIElement tabLine = new TabLineUIElement(parent, tabAreaElement.TabManager);
                // A band 2 pixels high along the bottom edge of the header area: Y = top + height
                // − 2.
                tabLine.Rect = new Rectangle(tabAreaElement.Rect.X,
                    tabAreaElement.Rect.Y + tabAreaElement.Rect.Height - 2,
                    tabAreaElement.Rect.Width, 2);

                tabAreaElement.ChildElements.Add(tabLine);

                // Returns true for the header area; every other element gets false and nothing
                // added.
                return true;
            }
            return false;
        }

        /// <summary>
        /// AfterCreateChildElements - отработка после создания новый закладок
        /// </summary>
        public void AfterCreateChildElements(UIElement parent)
        {
        }
        #endregion

        private void FormAddEditJob_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Both the title-bar help button and F1 show the topic chosen in the constructor.
            HelpManager.ShowHelp(this);
        }

        private void FormAddEditJob_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }

        /// <summary>
        /// The schedule-type table filled by Initialize. It is null until Load runs, and
        /// DoInitCompleted, cbType_SelectedIndexChanged and btOK_Click read it.
        /// </summary>
        private Hashtable m_type;

        /// <summary>
        /// Handler for the load operation; DoInitCompleted reads its Result.
        /// </summary>
        private IBackgroundHandler m_initBgHandler;
        /// <summary>
        /// Handler for the save operation, replaced on each OK click; SaveTaskCompleted reads its
        /// Result.
        /// </summary>
        private IBackgroundHandler m_saveBgHandler;
        /// <summary>
        /// The array returned by the first SetChildsEnabled call in Initialize, passed to every
        /// re-enable. It stays null if Initialize returned early.
        /// </summary>
        private string[] m_skipControls;

    }


}
