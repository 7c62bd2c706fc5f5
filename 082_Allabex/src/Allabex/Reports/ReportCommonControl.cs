/*
 * Builds one report setting from its settings row and that row's property rows, and works out the
 * setting's value. The main constructor first normalizes the three report dates. It then copies
 * link, name and sort order from the row and hands the property rows to SetQueryProperty or
 * SetSqueryProperty, depending on the report kind. Only after that does it set fill. Both setters
 * read property rows by prop_code and pass value formulas through CalcValue, which turns date
 * keywords into concrete dates for DATEBOX controls. The one-argument constructor builds a probe
 * holding only a link, which ReportControls uses for binary search by link.
 */
using System;
using System.Data;

namespace Allabex.Reports
{
    [Serializable]
    public class ReportCommonControl
    {
        /// <summary>
        /// False while the main constructor runs its property setter and true afterwards. So the
        /// first setter call always computes the value, while later calls compute it only for
        /// settings whose save flag is set. The link-only constructor leaves it false.
        /// </summary>
        bool fill;
        private int m_link;//линк контрола на основное окно
        /// <summary>
        /// Starts equal to m_link. SetSqueryProperty replaces it with the link_up of the property
        /// row whose value it takes.
        /// </summary>
        private int m_selected_link;//линк контрола для сохранения в варианте отчета (и сравнения с линком в основном окне)

        /// <summary>
        /// Report period and calculation dates that CalcValue substitutes for date keywords. The
        /// main constructor stores them either as given, when they contain a dot, or as returned by
        /// CustomDateTime.ConvertToDMYP.
        /// </summary>
        string m_dateBegin;
        string m_dateEnd;
        string m_dateCalc;

        private string m_name;//подпись контрола
        private int m_orders;//порядок сортировки
        private string m_nastr_type;//тип данных контрола
        private string m_nastr_code;//код контрола (используется формулах)
        private string m_nastr_control;//тип формы контрола
        private string m_nastr_source;//источник данных контрола (для выпадающих списков)
        private string m_nastr_value;//значение контрола
        private bool m_nastr_save;//сохранять ли значение контрола в варианте отчета
    
        /// <summary>
        /// ReportControls switches this when it applies a report variant, for example to make
        /// owner-saved settings read-only for other users.
        /// </summary>
        private bool m_enabled = true;//состояние контрола: редактирование, или только отображение

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>
        /// squeryType selects which prop_code family is read. True reads SQUERY_* rows via
        /// SetSqueryProperty with userValue false, so only rows without a users value can supply
        /// the value. False reads QUERY_* rows via SetQueryProperty.
        /// </summary>
        public ReportCommonControl(DataRow control, DataRow[] controlProperties, bool squeryType, string dateBegin, string dateEnd, string dateCalc)
        {
            // A date string without a dot is treated as year-month-day and passed to
            // CustomDateTime.ConvertToDMYP; one that already contains a dot is kept unchanged.
            // This runs before the null check below, so the dates are stored even for an empty
            // setting.
            m_dateBegin = dateBegin;
            if (m_dateBegin.IndexOf('.') == -1)
                m_dateBegin = CustomDateTime.ConvertToDMYP(m_dateBegin, CustomDateTime.DateFormat.YMD);
            m_dateEnd = dateEnd;
            if (m_dateEnd.IndexOf('.') == -1)
                m_dateEnd = CustomDateTime.ConvertToDMYP(m_dateEnd, CustomDateTime.DateFormat.YMD);
            m_dateCalc = dateCalc;
            if (m_dateCalc.IndexOf('.') == -1)
                m_dateCalc = CustomDateTime.ConvertToDMYP(m_dateCalc, CustomDateTime.DateFormat.YMD);
            
            // With no row or no property rows, the error is logged and the object stays mostly
            // empty: link 0, null name, code and value, and fill still false.
            if (control == null || controlProperties == null || controlProperties.Length==0)
            {
                ReportProject.Logger.Error("Данные по контролу отчета незаполнены!");
                return;
            }
            //инициализация начальных значений
            m_link = Convert.ToInt32(control["link"]);
            m_selected_link = Convert.ToInt32(control["link"]);
            m_name = control["name"].ToString();
            m_orders = Convert.ToInt32(control["orders"]);
            //установка значений настроек отчета типа squery
            if (squeryType)
                SetSqueryProperty(controlProperties,false);
            else//установка значений настроек отчета типа query 
                SetQueryProperty(controlProperties);
            // Set last, so that the property setter above runs with fill false and always fills
            // the value on first construction.
            fill = true;
        }

        //частичный конструктор, для сравнения коллекций
        public ReportCommonControl(int link)
        {
            // Only the link is set. ReportControls builds these probes for BinarySearch with
            // ReportControlsLinkSorter, which compares by Link() alone.
            m_link = link;
        }

        /// <summary>
        /// установка значений настроек отчета типа query 
        /// </summary>
        /// <param name="controlProperties"></param>
        public void SetQueryProperty(DataRow[] controlProperties)
        {
            // Rows are applied in array order, so a later row with the same prop_code overwrites
            // an earlier one. CalcValue reads m_nastr_control, so the QUERY_NASTR_CONTROL row must
            // come before QUERY_NASTR_VALUE unless the control type was set by an earlier call.
            foreach (DataRow controlProperty in controlProperties)
            {
                switch (controlProperty["prop_code"].ToString().Trim().ToUpper())
                {
                    case "QUERY_NASTR_SQLPARAM":
                        // The @ prefix of the SQL parameter name is dropped, so @date is stored as
                        // date, the code used in formulas.
                        m_nastr_code = controlProperty["value"].ToString().Replace("@", "");
                        // continue moves to the next row, and break only leaves the switch.
                        // Nothing follows the switch, so both go on to the next row.
                        continue;
                    case "QUERY_NASTR_SOURCE":
                        m_nastr_source = controlProperty["value"].ToString();
                        continue;
                    case "QUERY_NASTR_CONTROL":
                        m_nastr_control = controlProperty["value"].ToString();
                        continue;
                    case "QUERY_NASTR_SAVE":
                        // Only the text 1 after trimming counts as true; anything else, including
                        // an empty value, is false.
                        m_nastr_save = controlProperty["value"].ToString().Trim() == "1" ? true : false;
                        continue;
                    case "QUERY_NASTR_VALUE":
                        // The value is computed on the first fill and, on later calls, only for
                        // settings marked to be saved with a variant. m_nastr_save must already be
                        // set by an earlier row or call for it to count here.
                        if (m_nastr_save || !fill)
                            m_nastr_value = CalcValue(controlProperty["value"].ToString());
                        break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Обработка формул, расчёт значений настроек
        /// </summary>
        /// <param name="value">формула из бд</param>
        /// <returns>обработанная формула</returns>
        private string CalcValue(string value)
        {
            // Only DATEBOX controls (trimmed, case-insensitive) get keywords replaced. For any
            // other control type, or any text that is not one of the keywords below, the input is
            // returned unchanged.
            string newValue = value;
            if (m_nastr_control.ToUpper().Trim() == "DATEBOX")
            {
                switch (newValue)
                {
                    case "Расчетная дата":
                        newValue = m_dateCalc;
                        break;
                    case "Текущая дата":
                        // Uses today's date in the current culture's short format, not any of the
                        // report dates.
                        newValue = DateTime.Now.ToShortDateString();
                        break;
                    case "Начало периода":
                    case "Начало расч. периода":
                    case "Начальная дата":
                        newValue = m_dateBegin;
                        break;
                    case "Конец периода":
                    case "Конец расч. периода":
                    case "Конечная дата":
                        newValue = m_dateEnd;
                        break;
                    case "Начало расч. месяца":
                        newValue = m_dateCalc;
                        // Gives the first day of the calculation date's month. It is built as
                        // day.month.year text and parsed with the current culture. For example,
                        // 15.03.2024 yields 01.3.2024, then the short date of 1 March 2024.
                        DateTime rMonthBegin = Convert.ToDateTime(String.Format("01.{0}.{1}", Convert.ToDateTime(newValue).Month, Convert.ToDateTime(newValue).Year));
                        newValue = rMonthBegin.ToShortDateString();
                        break;
                    case "Конец расч. месяца":
                         newValue = m_dateCalc;
                        string month = Convert.ToDateTime(newValue).Month.ToString();
                        string year = Convert.ToDateTime(newValue).Year.ToString();
                        // Every month number from 1 to 12 is handled by a case below and
                        // overwrites this initial value.
                        DateTime rMonthEnd = DateTime.Now;
                        switch (month)
                        {
                            case "1":
                            case "3":
                            case "5":
                            case "7":
                            case "8":
                            case "10":
                            case "12":
                                rMonthEnd = Convert.ToDateTime("31." + month + "." + year);
                                break;
                            case "4":
                            case "6":
                            case "9":
                            case "11":
                                rMonthEnd = Convert.ToDateTime("30." + month + "." + year);
                                break;
                            case "2":
                                // February gets 29 days when the year divided by 4.0 equals its
                                // rounded value, that is, when the year is divisible by 4. Thus
                                // 2024 / 4.0 = 506.0 gives 29.02.2024, and 2023 / 4.0 = 505.75
                                // gives 28.02.2023.
                                if (Convert.ToInt32(year) / 4.0 == Math.Round((Convert.ToInt32(year) / 4.0)))
                                    rMonthEnd = Convert.ToDateTime("29." + month + "." + year);
                                else
                                    rMonthEnd = Convert.ToDateTime("28." + month + "." + year);
                                break;
                            default: break;
                        }
                        // Converted back to text in the current culture's short date format, like
                        // every other keyword result.
                        newValue = rMonthEnd.ToShortDateString();
                        break;
                    case "Начало года":
                        newValue = m_dateCalc;
                        DateTime ryearBegin = Convert.ToDateTime(String.Format("01.01.{0}", Convert.ToDateTime(newValue).Year));
                        newValue = ryearBegin.ToShortDateString();
                        break;
                    case "Конец года":
                        newValue = m_dateCalc;
                        // Both year keywords use only the year of the calculation date: 15.03.2024
                        // gives 01.01.2024 and 31.12.2024.
                        DateTime ryearEnd = Convert.ToDateTime(String.Format("31.12.{0}", Convert.ToDateTime(newValue).Year));
                        newValue = ryearEnd.ToShortDateString();
                        break;
                    case "Предыдущий день":
                        // The day before the calculation date, so 01.03.2024 gives 29.02.2024.
                        DateTime curDate = Convert.ToDateTime(m_dateCalc);
                        newValue = (curDate.AddDays(-1)).ToShortDateString();
                        break;
                    default: break;
                }
            }
            return newValue;
        }

        /// <summary>
        /// установка значений настроек отчета типа squery
        /// </summary>
        /// <param name="controlProperties"></param>
		public void SetSqueryProperty(DataRow[] controlProperties, bool userValue)
        {
            // nastrValue and selectedLink collect the chosen value across all rows and are written
            // to the fields only at the end. A call that finds no usable value row therefore keeps
            // the previous value and selected link.
            string nastrValue = null;
            int selectedLink = -1;
            foreach (DataRow controlProperty in controlProperties)
            {
                switch (controlProperty["prop_code"].ToString().Trim().ToUpper())
                {
                    case "SQUERY_FIELD_SQLTYPE":
                        m_nastr_type = controlProperty["value"].ToString();
                        continue;
                    case "SQUERY_NASTR_SOURCE":
                        m_nastr_source = controlProperty["value"].ToString();
                        continue;
                    case "SQUERY_NASTR_CODE":
                        m_nastr_code = controlProperty["value"].ToString().Replace("@", "");
                        continue;
                    case "SQUERY_NASTR_OBJECT":
                        m_nastr_control = controlProperty["value"].ToString();
                        continue;
                    case "SQUERY_NASTR_SAVE":
                        m_nastr_save = controlProperty["value"].ToString().Trim() == "1" ? true : false;
                        continue;
                    case "SQUERY_NASTR_VALUE":
                        // With userValue false, only rows with no users are considered; with
                        // userValue true, per-user rows count as well. A row with a non-zero users
                        // value replaces whatever was picked earlier. A default row, or one with
                        // users 0, is taken only when nothing has been picked yet. So with a
                        // default row A and a user row B, the result is B in either order.
                        if (controlProperty["users"] == DBNull.Value || userValue)
                            if (m_nastr_save || !fill)
                                if (String.IsNullOrEmpty(nastrValue) || (controlProperty["users"] != DBNull.Value && controlProperty["users"].ToString().Trim() != "0"))//не затираем обычное значение отчета
                                {
                                    nastrValue = CalcValue(controlProperty["value"].ToString());
                                    // The chosen row's link_up becomes m_selected_link, the link
                                    // kept for the report variant.
                                    selectedLink = Convert.ToInt32(controlProperty["link_up"]);
                                }
                        break;
                    default: break;
                }
            }
            if (nastrValue != null)
                m_nastr_value = nastrValue;
            if (selectedLink != -1)
                m_selected_link = selectedLink;
        }

        /// <summary>
        /// получить порядок отчета
        /// </summary>
        /// <returns>порядок отчета</returns>
        public int Orders()
        {
            // Sort key used by ReportControlsSorterOrders.
            return m_orders;
        }

        /// <summary>
        /// получить линк настройки
        /// </summary>
        /// <returns>линк настройки</returns>
        public int Link()
        {
            // Key for ReportControlsLinkSorter and for the binary searches in ReportControls.
            return m_link;
        }

        /// <summary>
        /// получить линк значения для варианта
        /// </summary>
        /// <returns>линк значения для варианта</returns>
        public int SelectedLink()
        {
            return m_selected_link;
        }

        /// <summary>
        /// получить подпись настройки
        /// </summary>
        /// <returns>подпись настройки</returns>
        public string Name()
        {
            return m_name;
        }

        /// <summary>
        /// получить форму настройки
        /// </summary>
        /// <returns>форма настройки</returns>
        public string ControlType()
        {
            return m_nastr_control;
        }

        /// <summary>
        /// получить код настройки
        /// </summary>
        /// <returns>код настройки</returns>
        public string Code()
        {
            // Key for the default ordering of common settings in ReportControlsSorter.
            return m_nastr_code;
        }

        /// <summary>
        /// получить значение настройки
        /// </summary>
        /// <returns>значение настройки</returns>
        public string Value
        {
            // Also writable from outside; both property setters replace it as well.
            get { return m_nastr_value; }
            set { m_nastr_value = value; }
        }

        /// <summary>
        /// получить источник данных настройки
        /// </summary>
        /// <returns>источник данных настройки</returns>
        public string Source()
        {
            return m_nastr_source;
        }


        /// <summary>
        /// получить признак сохранения настройки при сохранении варианта
        /// </summary>
        /// <returns>признак сохранения настройки</returns>
        public bool Save()
        {
            // ReportControls uses this flag to make owner-saved settings read-only for a user who
            // is not the variant owner.
            return m_nastr_save;
        }
    }
}
