/*
 * Builds and holds all settings of one report from a DataSet: common settings, filters (otbors),
 * groupings, detail trees and the variants visible to the user. Configure picks the newer squery
 * layout or the older query layout by looking for a row with the class code. It fills the lists
 * from table 0 rows and their property rows in table 1, loads the variants and sorts. ApplyVariant
 * and SetUserValue later overlay owner or user values. They first re-sort the lists by link so
 * that BinarySearch with link-only probe objects can find items, then Sort restores display order.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

namespace Allabex.Reports
{
    [Serializable]
    public class ReportControls
    {
        private int m_link;//линк отчета или запроса
        private string m_title = String.Empty;//имя отчета или запроса
        private string m_code;//код отчета или запроса
        private bool m_type;//тип настроек: true - squery, false - query
        private bool m_useVariant;//используется ли механизм вариантов отчета
        private string m_activeVariant = String.Empty;//активный вариант отчета для текущего пользователя
        private string m_userFilter = String.Empty;//линк фильтра для текущего пользователя
        /// <summary>
        /// class_code that marks the report row of the newer layout; Configure defaults it to
        /// SQUERY_CLASS.
        /// </summary>
        private String _ClassCode;
        private string m_user;//линк текущего пользователя
        string m_dateBegin;
        string m_dateEnd;
        string m_dateCalc; 

        /// <summary>
        /// Untyped lists. Sort orders common settings by code and otbors and trees by order. Groups
        /// keep load order, and only the first group receives variant or user grouping values.
        /// </summary>
        private ArrayList m_commonControls = new ArrayList();//общие настройки отчета
        private ArrayList m_otbors = new ArrayList();//отборы отчета
        private ArrayList m_groups = new ArrayList(); //группировки отчета
        private ArrayList m_trees = new ArrayList(); //поля детализации отчета
        private ArrayList m_variants = new ArrayList(); //варианты отчета, доступные для текущего пользователя

        /// <summary>
        /// Класс для хранения пользовательских настроек печати
        /// </summary>
        /// <param name="reportSettings">таблицу, содержащую настройки отчета</param>
        /// <param name="user">линк текущего пользователя</param>
        public ReportControls(DataSet reportSettings, string user, string dateBegin, string dateEnd, string dateCalc)
        {
            Configure(reportSettings, user, dateBegin, dateEnd, dateCalc, null);
        }

        /// <summary>
        /// Класс для хранения пользовательских настроек печати
        /// </summary>
        /// <param name="reportSettings">таблицу, содержащую настройки отчета</param>
        /// <param name="user">линк текущего пользователя</param>
        /// <param name="dateBegin">дата начала</param>
        /// <param name="dateEnd">дата конца</param>
        /// <param name="dateCalc">дата расчёта</param>
        /// <param name="classCode">код класса</param>
        public ReportControls(DataSet reportSettings, string user, string dateBegin, string dateEnd, string dateCalc, string classCode)
        {
            Configure(reportSettings, user, dateBegin, dateEnd, dateCalc, classCode);
        }

        /// <summary>
        /// User and dates are stored even when settings are missing. With no tables or no rows in
        /// table 0, nothing else is set: the lists stay empty and m_type stays false.
        /// </summary>
        private void Configure(DataSet reportSettings, string user, string dateBegin, string dateEnd, string dateCalc, string classCode)
        {
            ReportProject.Logger.Debug("Начало разбора настроек отчета");
            m_user = user;
            m_dateBegin = dateBegin;
            m_dateEnd = dateEnd;
            m_dateCalc = dateCalc;
            if (reportSettings != null && reportSettings.Tables.Count > 0 && reportSettings.Tables[0] != null &&
                reportSettings.Tables[0].Rows.Count > 0)
            {
                _ClassCode = string.IsNullOrEmpty(classCode) ? "SQUERY_CLASS" : classCode;
                // classCode is inserted into the filter text as is. Any row in table 0 with that
                // class_code makes this a squery report.
                bool newM_type = reportSettings.Tables[0].Select(string.Format("class_code = '{0}'", _ClassCode)).Length > 0;
                m_type = newM_type;
                if (newM_type)
                    SetSqueryControls(reportSettings);
                else
                    SetQueryControls(reportSettings);
                //варианты отчета
                if (reportSettings.Tables["variants"] != null)
                    addVariants(reportSettings.Tables["variants"]);

                // Puts the freshly loaded lists into display order.
                Sort();
                ReportProject.Logger.Debug("Завершение разбора настроек отчета");
            }
        }

        //добавить все варианты
        public void addVariants(DataTable dataTable)
        {
            // Replaces the whole variant list with one ReportVariant per row, reading link,
            // VAR_NAME and USER_NAME.
            m_variants.Clear();
            foreach (DataRow varian in dataTable.Rows)
            {
                m_variants.Add(new ReportVariant(varian["link"].ToString(), varian["VAR_NAME"].ToString(), varian["USER_NAME"].ToString()));
            }
        }

        //добавить один вариант
        public string AddVariant(DataTable dt, bool clear)
        {
            // Appends the rows, optionally after clearing, and returns the first row's link. It
            // returns null for an empty table, or when any step throws; the error is then logged
            // at debug level and rows added before the failure stay in the list.
            try
            {
                if (clear)
                    m_variants.Clear();
                if (dt.Rows.Count == 0)
                    return null;
                foreach (DataRow varian in dt.Rows)
                {
                    m_variants.Add(new ReportVariant(varian["link"].ToString(), varian["VAR_NAME"].ToString(), varian["USER_NAME"].ToString()));
                }
                return dt.Rows[0]["link"].ToString();
            }
            catch (Exception ex)
            {
                ReportProject.Logger.Debug(String.Format("Ошибка при добавлении варианта. {0}", ex.Message));
            }
            return null;
        }

        //Удалить вариант по линку
        public void DeleteVariant(string link)
        {
            // Removes only the first variant whose link text matches; with no match the list is
            // left unchanged.
            if (m_variants == null)
                return;
            try
            {
                for (int i = 0; i < m_variants.Count; i++)
                {
                    ReportVariant variant = (ReportVariant)m_variants[i];
                    if (variant.Link() == link)
                    {
                        m_variants.RemoveAt(i);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                ReportProject.Logger.Debug(String.Format("Ошибка при удалении варианта. {0}", ex.Message));
            }
        }

        /// <summary>
        /// The entry is rebuilt rather than changed: the old one is removed and a new one with the
        /// same link and user is appended. A renamed variant therefore moves to the end of the
        /// list.
        /// </summary>
        public void RenameVariant(string link, string newName)
        {
            if (m_variants == null)
                return;
            try
            {
                for (int i = 0; i < m_variants.Count; i++)
                {
                    ReportVariant variant = (ReportVariant)m_variants[i];
                    if (variant.Link() == link)
                    {
                        string userName = variant.User();
                        DeleteVariant(link);
                        m_variants.Add(new ReportVariant(link, newName, userName));
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                ReportProject.Logger.Debug(String.Format("Ошибка при переименовании варианта. {0}", ex.Message));
            }
        }


        /// <summary>
        /// Сортировка объекта ReportControls
        /// </summary>
        public void Sort()
        {
            ReportProject.Logger.Debug("Сортируем настройки отчета");
            // Common settings sort by Code, otbors and trees by Orders; groups are not sorted.
            m_commonControls.Sort(new ReportControlsSorter());
            m_otbors.Sort(new ReportControlsSorter());
            m_trees.Sort(new ReportControlsSorter());
            ReportProject.Logger.Debug("Завершение сортировки настроек отчета");
        }

        /// <summary>
        /// Сортировка объекта ReportControls по порядку
        /// </summary>
        public void SortByOrders()
        {
            ReportProject.Logger.Debug("Сортируем настройки отчета");
            // Same lists as Sort, but all three sort by Orders.
            m_commonControls.Sort(new ReportControlsSorterOrders());
            m_otbors.Sort(new ReportControlsSorterOrders());
            m_trees.Sort(new ReportControlsSorterOrders());
            ReportProject.Logger.Debug("Завершение сортировки настроек отчета");
        }

        /// <summary>
        /// Построение настроек отчета старого типа
        /// </summary>
        /// <param name="reportSettings">таблица, содержащая настройки отчета</param>
        private void SetQueryControls(DataSet reportSettings)
        {
            ReportProject.Logger.Debug("Начало построения настроек отчета старого типа");
            // Only the first QUERY_FILTER row decides which filter rows belong to the report.
            DataRow[] reportFilter = reportSettings.Tables[0].Select("obj_code='QUERY_FILTER'");
            foreach (DataRow reportData in reportSettings.Tables[0].Rows)
            {
                // The QUERY_CLASS row gives title, link and code; if several rows match, the last
                // one wins.
                if (reportData["class_code"].ToString().Trim().ToUpper() == "QUERY_CLASS")
                {
                    m_title = reportData["name"].ToString().Trim();
                    m_link = Convert.ToInt32(reportData["link"].ToString().Trim());
                    m_code = reportData["obj_code"].ToString().Trim();
                }

                if (reportData["obj_code"].ToString().Trim().ToUpper().StartsWith("NASTR_QUERY_"))
                {
                    // Property rows in table 1 are matched by link_up equal to the setting's link,
                    // and the setting is built as query type (false).
                    DataRow[] currentProperies = reportSettings.Tables[1].Select(String.Format("link_up={0}", reportData["link"]));
                    m_commonControls.Add(new ReportCommonControl(reportData, currentProperies, false, m_dateBegin, m_dateEnd, m_dateCalc));
                }

                // A filter row is taken only when a QUERY_FILTER row exists and this row's
                // link_self points to that first filter.
                if (reportFilter.Length > 0 && reportData["obj_code"].ToString().Trim().ToUpper().StartsWith("OTBOR_QUERY_")
                    && reportData["link_self"].ToString() == reportFilter[0]["link"].ToString())
                {
                    DataRow[] currentProperies = reportSettings.Tables[1].Select(String.Format("link_up={0}", reportData["link"]));
                    // A DictParam row with the same link must exist, since its first match is
                    // passed on. It goes together with the per-filter table named O plus the link,
                    // for example O125 for link 125.
                    DataRow[] paramProperies = reportSettings.Tables["DictParam"].Select(String.Format("link='{0}'", reportData["link"]));
                    m_otbors.Add(new ReportOtbor(reportData, currentProperies, false, reportSettings.Tables["O" + reportData["link"]],
                                                    paramProperies[0]));
                }
            }
            ReportProject.Logger.Debug("Завершение построения настроек отчета старого типа");
        }

        /// <summary>
        /// Построение настроек отчета нового типа
        /// </summary>
        /// <param name="reportSettings">таблица, содержащая настройки отчета</param>
        private void SetSqueryControls(DataSet reportSettings)
        {
            ReportProject.Logger.Debug("Начало построения настроек отчета нового типа");

            #region настройка вариантов отчета
            // Each of these properties comes from its first matching row in table 1. Missing ones
            // leave the defaults: variants off and an empty active variant.
            DataRow[] useVariant = reportSettings.Tables[1].Select("prop_code='SQUERY_USE_VARIANT'");
            DataRow[] activeVariant = reportSettings.Tables[1].Select("prop_code='SQUERY_USER_VARIANT'");
            DataRow[] userFilter = reportSettings.Tables[1].Select("prop_code='SQUERY_USER_FILTER'");
            //используется ли вариант
            if (useVariant.Length > 0)
                m_useVariant = useVariant[0]["value"].ToString().Trim() == "1" ? true : false;
            //установлен ли вариант по умолчанию для текущего пользователя
            if (activeVariant.Length > 0)
                m_activeVariant = activeVariant[0]["value"].ToString().Trim();
            //установлен ли для пользователя особый фильтр
            if (userFilter.Length > 0)
                m_userFilter = userFilter[0]["value"].ToString().Trim();
            else 
            {//нет особого фильтра, взять котрольное значение пользователя
                // Without a SQUERY_USER_FILTER property, table 0 must hold a SQUERY_FILTER row
                // whose users equals the current user, because its first match supplies
                // m_userFilter. m_user is inserted into the filter unquoted.
                userFilter = reportSettings.Tables[0].Select("obj_code='SQUERY_FILTER' and users=" + m_user);
                m_userFilter = userFilter[0]["link"].ToString().Trim();
            }
            #endregion

            foreach (DataRow reportData in reportSettings.Tables[0].Rows)
            {
                // Unlike the query layout, the class code is compared ignoring case with the
                // invariant culture. The last matching row sets title, code and link.
                if (string.Compare(reportData["class_code"].ToString().Trim(), _ClassCode, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    m_title = reportData["name"].ToString().Trim();
                    m_code = reportData["obj_code"].ToString().Trim();
                    m_link = Convert.ToInt32(reportData["link"].ToString().Trim());
                }

                switch (reportData["obj_code"].ToString().Trim().ToUpper())
                {
                    // Both kinds of setting rows become common settings of squery type, reading
                    // their SQUERY_* properties from table 1.
                    case "SQUERY_NASTR":
                    case "SQUERY_LINK_NASTR":
                        DataRow[] currentProperies = reportSettings.Tables[1].Select(String.Format("link_up={0}", reportData["link"]));
                        m_commonControls.Add(new ReportCommonControl(reportData, currentProperies, true, m_dateBegin, m_dateEnd, m_dateCalc));
                        break;
                    case "SQUERY_OTBOR":
                        currentProperies = reportSettings.Tables[1].Select(String.Format("link_up={0}", reportData["link"]));
                        DataRow[] paramProperies = reportSettings.Tables["DictParam"].Select(String.Format("link='{0}'", reportData["link"]));
                        // As in the query layout, the filter needs its DictParam row and its table
                        // named O plus the link.
                        m_otbors.Add(new ReportOtbor(reportData, currentProperies, true, reportSettings.Tables["O" + reportData["link"]],
                                                        paramProperies[0]));
                        break;
                    case "SQUERY_GROUP":
                        // Groupings are built from the row alone, with no property rows.
                        m_groups.Add(new ReportsGroup(reportData));
                        break;
                    case "SQUERY_LINK_TREE":
                        currentProperies = reportSettings.Tables[1].Select(String.Format("link_up={0}", reportData["link"]));
                        // Detail trees also get a table named T plus the link.
                        m_trees.Add(new ReportTree(reportData, currentProperies, reportSettings.Tables["T" + reportData["link"]]));
                        break;
                    default: break;
                }
            }
            ReportProject.Logger.Debug("Завершение построения настроек отчета нового типа");
        }

        /// <summary>
        /// Изменения настроек и отборов отчета для применения варианта
        /// </summary>
        /// <param name="variantSettings">таблица, содержащая настройки варианта</param>
        /// <param name="user">линк текущего пользователя</param>
        public void ApplyVariant(DataSet variantSettings, string user)
        {
            // Variants apply only to the squery layout, so query reports return at once.
            ReportProject.Logger.Debug("Применение варианта настроек и отборов отчета");
            if (!m_type)
                return;
            
            // The variant's owner is the users value of the first SQUERY_USER_VARIANT row, so such
            // a row must exist in table 0.
            DataRow[] variantName = variantSettings.Tables[0].Select("obj_code='SQUERY_USER_VARIANT'");
            string userOwner = variantName[0]["users"].ToString();

            // The owner's values are always applied first. A different user then gets the owner's
            // saved settings locked, with only their own filter additions applied on top.
            setOwnerValues(variantSettings, userOwner);

            if (userOwner != user)
            {
                ReportProject.Logger.Debug("Пользователь - не хозяин варианта");
                setUserValues(variantSettings, user);
            }
            ReportProject.Logger.Debug("Завершение применения варианта настроек и отборов отчета");
        }

        /// <summary>
        /// Установка пользовательских значений отборов и настроек отчета для применения варианта
        /// </summary>
        /// <param name="variantSettings">таблица, содержащая настройки отборов и отчета из варианта</param>
        /// <param name="user">линк текущего пользователя</param>
		private void setUserValues(DataSet variantSettings, string user)
        {
            // Runs after setOwnerValues, so the Enabled values set here replace the ones set
            // there.
            ReportProject.Logger.Debug("Установка пользовательских значений настроек и отборов отчета для варианта");
            //запрещаем редактирование объектов, измененных владельцем
            foreach (ReportCommonControl control in m_commonControls)
            {
                // Settings the owner marked to save become read-only; the rest stay editable.
                control.Enabled = !control.Save();
            }
            foreach (ReportsGroup group in m_groups)
            {
                group.Enabled = false;
            }
            foreach (ReportTree tree in m_trees)
            {
                tree.Enabled = false;
            }
            foreach (ReportOtbor otbor in m_otbors)
            {
                // A filter stays editable only when the owner selected no links in it.
                otbor.Enabled = otbor.SelectedLinks == "";
            }

            //изменяем пользовательские дополнения
            m_otbors.Sort(new ReportControlsLinkSorter());
            foreach (DataRow vObj in variantSettings.Tables[0].Rows)
            {
                if (vObj["obj_code"].ToString().Trim().ToUpper() == "SQUERY_USER_OTBOR"
                    && vObj["users"].ToString().Trim() == user)
                {
                    // The probe holds only link_state, the link of the report filter this user row
                    // refers to. The index found is used directly, so that filter must exist in
                    // m_otbors.
                    int catalogIndex = m_otbors.BinarySearch(new ReportOtbor(Convert.ToInt32(vObj["link_state"])), new ReportControlsLinkSorter());
                    DataRow[] classProperies = variantSettings.Tables[1].Select(String.Format("link_up={0}", vObj["link"]));
                    // A user filter row is applied only when it has property rows and its own
                    // table named O plus its link.
                    if (classProperies.Length != 0 && variantSettings.Tables["O" + vObj["link"]] != null)
                        ((ReportOtbor)m_otbors[catalogIndex]).SetSqueryProperty(vObj, classProperies, variantSettings.Tables["O" + vObj["link"]]);
                }
            }
            m_otbors.Sort(new ReportControlsSorter());
            ReportProject.Logger.Debug("Завершение установки пользовательских значений настроек и отборов отчета для варианта");
        }

        /// <summary>
        /// Установка значений отборов и настроек отчета хозяина варианта
        /// </summary>
        /// <param name="variantSettings">таблица, содержащая настройки отборов и отчета из варианта</param>
        /// <param name="user">линк хозяина варианта</param>
		private void setOwnerValues(DataSet variantSettings, string user)
        {
            ReportProject.Logger.Debug("Установка значений хозяина варианта");
            // All three searchable lists are ordered by link for the BinarySearch calls below;
            // Sort at the end restores display order.
            m_commonControls.Sort(new ReportControlsLinkSorter());
            m_otbors.Sort(new ReportControlsLinkSorter());
            m_trees.Sort(new ReportControlsLinkSorter());
            foreach (DataRow vObj in variantSettings.Tables[0].Rows)
            {
                // Only rows owned by the user passed in, the variant owner, are applied.
                if (vObj["users"].ToString().Trim() != user)
                    continue;
                switch (vObj["obj_code"].ToString().Trim().ToUpper())
                {
                    case "SQUERY_USER_NASTR":
                        {
                            // userValue true lets per-user value rows replace the report default,
                            // and the setting is made editable.
                            int controlIndex = m_commonControls.BinarySearch(new ReportCommonControl(Convert.ToInt32(vObj["link_state"])), new ReportControlsLinkSorter());
                            DataRow[] classProperies = variantSettings.Tables[1].Select(String.Format("link_up={0}", vObj["link"]));
                            ((ReportCommonControl)m_commonControls[controlIndex]).SetSqueryProperty(classProperies, true);
                            ((ReportCommonControl)m_commonControls[controlIndex]).Enabled = true;
                        } break;
                    case "SQUERY_USER_OTBOR":
                        {
                            int catalogIndex = m_otbors.BinarySearch(new ReportOtbor(Convert.ToInt32(vObj["link_state"])), new ReportControlsLinkSorter());
                            // First the owner's own property rows for this filter are used; if
                            // there are none, every row linked to it is used.
                            DataRow[] classProperies = variantSettings.Tables[1].Select(String.Format("link_up={0} and users={1}", vObj["link"], user));
                            if (classProperies.Length == 0)//отбор был изменен или сохранен пользователем - значит у пользователя могут быть не только записи хозяина
                                classProperies = variantSettings.Tables[1].Select(String.Format("link_up={0}", vObj["link"]));
                            ((ReportOtbor)m_otbors[catalogIndex]).SetSqueryProperty(vObj, classProperies, variantSettings.Tables["O" + vObj["link"]]);
                            ((ReportOtbor)m_otbors[catalogIndex]).Enabled = true;
                        } break;
                    case "SQUERY_LINK_USER_GROUP":
                        {
                            // Only SQUERY_TREE_LINK properties are passed, always to the first
                            // grouping, so m_groups must not be empty here.
                            DataRow[] classProperies = variantSettings.Tables[1].Select(String.Format("link_up={0} and prop_code='SQUERY_TREE_LINK'", vObj["link"]));
                            ((ReportsGroup)m_groups[0]).SetSqueryProperty(vObj, classProperies);
                            ((ReportsGroup)m_groups[0]).Enabled = true;
                        } break;
                    case "SQUERY_USER_TREE_LINK":
                        {
                            DataRow[] classProperies = variantSettings.Tables[1].Select(String.Format("link_up={0}", vObj["link"]));
                            // Only the first property row of a tree row is passed on, so at least
                            // one must exist.
                            int treeIndex = m_trees.BinarySearch(new ReportTree(Convert.ToInt32(vObj["link_state"])), new ReportControlsLinkSorter());
                            ((ReportTree)m_trees[treeIndex]).SetSqueryProperty(classProperies[0]);
                            ((ReportTree)m_trees[treeIndex]).Enabled = true;
                        } break;
                    default: break;
                }
            }
            Sort();
            ReportProject.Logger.Debug("Завершение установки значений хозяина варианта");
        }

        /// <summary>
        /// Установка значений отборов и настроек отчета без применения вариантов
        /// </summary>
        /// <param name="reportSettings">таблица, содержащая настройки отборов и отчета</param>
		public void SetUserValue(DataSet reportSettings)
        {
            // Applies the current user's saved values without a variant; query reports are left as
            // built.
            ReportProject.Logger.Debug("Установка значений пользователя");
            if (!m_type)
                return;

            // Ordered by link so the BinarySearch calls can find items; Sort at the end restores
            // display order.
            m_commonControls.Sort(new ReportControlsLinkSorter());
            m_otbors.Sort(new ReportControlsLinkSorter());
            m_trees.Sort(new ReportControlsLinkSorter());
            foreach (DataRow vObj in reportSettings.Tables[0].Rows)
            {
                switch (vObj["obj_code"].ToString().Trim().ToUpper())
                {
                    case "SQUERY_LINK_NASTR":
                        {
                            // Searched by the row's own link, because a common setting takes its
                            // link from its SQUERY_LINK_NASTR row. Only the current user's
                            // property rows are passed, with userValue true so they can override
                            // the defaults.
                            int controlIndex = m_commonControls.BinarySearch(new ReportCommonControl(Convert.ToInt32(vObj["link"])), new ReportControlsLinkSorter());
                            DataRow[] properies = reportSettings.Tables[1].Select(String.Format("link_up={0} and users={1}", vObj["link"], m_user));
                            ((ReportCommonControl)m_commonControls[controlIndex]).SetSqueryProperty(properies, true);
                        } break;
                    case "SQUERY_USER_OTBOR":
                        {
                            // As written, this holds only when the row belongs to the current user
                            // and its link_self equals the non-empty m_userFilter.
                            if (vObj["users"].ToString().Trim() == m_user && (!string.IsNullOrEmpty(m_userFilter) && m_userFilter == vObj["link_self"].ToString().Trim()))
                            {
                                int catalogIndex = m_otbors.BinarySearch(new ReportOtbor(Convert.ToInt32(vObj["link_state"])), new ReportControlsLinkSorter());
                                DataRow[] properies = reportSettings.Tables[1].Select(String.Format("link_up={0}", vObj["link"]));
                                ((ReportOtbor)m_otbors[catalogIndex]).SetSqueryProperty(vObj, properies, reportSettings.Tables["O" + vObj["link"]]);
                            }
                        } break;
                    case "SQUERY_LINK_USER_GROUP":
                        {
                            // continue inside the switch skips to the next row of the foreach, so
                            // rows of other users are ignored.
                            if (vObj["users"].ToString().Trim() != m_user)
                                continue;
                            DataRow[] properies = reportSettings.Tables[1].Select(String.Format("link_up={0} and prop_code='SQUERY_TREE_LINK'", vObj["link"]));
                            ((ReportsGroup)m_groups[0]).SetSqueryProperty(vObj, properies);
                        } break;
                    case "SQUERY_USER_TREE_LINK":
                        {
                            if (vObj["users"].ToString().Trim() != m_user)
                                continue;
                            // Found by link_state, like filters, and updated with
                            // SetSqueryProperty.
                            int treeIndex = m_trees.BinarySearch(new ReportTree(Convert.ToInt32(vObj["link_state"])), new ReportControlsLinkSorter());
                            ((ReportTree)m_trees[treeIndex]).SetSqueryProperty(vObj);
                        } break;
                    case "SQUERY_LINK_USER_TREE":
                        {
                            if (vObj["users"].ToString().Trim() != m_user)
                                continue;
                            // These rows point to their tree through link_self instead of
                            // link_state, and are applied with SetSqueryPropertyNoVariant.
                            int treeIndex = m_trees.BinarySearch(new ReportTree(Convert.ToInt32(vObj["link_self"])), new ReportControlsLinkSorter());
                            ((ReportTree)m_trees[treeIndex]).SetSqueryPropertyNoVariant(vObj);
                        } break;
                    default: break;
                }
            }
            Sort();
            ReportProject.Logger.Debug("Завершение установки значений пользователя");
        }


        /// <summary>
        /// Получение массива, содержащего общие настройки отчета
        /// </summary>
        /// <returns>массив, содержащий общие настройки отчета</returns>
        public System.Array CommonControls()
        {
            // The element type is resolved by name with Type.GetType, which searches the calling
            // assembly and the core library. An empty list gives a zero-length System.Array[]
            // instead of a typed array.
            if (m_commonControls.Count > 0)
                return m_commonControls.ToArray(System.Type.GetType("Allabex.Reports.ReportCommonControl"));
            return new System.Array[0];
        }

        /// <summary>
        /// Получение массива, содержащего группировки отчета
        /// </summary>
        /// <returns>массив, содержащий группировки отчета</returns>
        public System.Array Groups()
        {
            // Groups are returned in load order, since Sort leaves this list alone.
            if (m_groups.Count > 0)
                return m_groups.ToArray(System.Type.GetType("Allabex.Reports.ReportsGroup"));
            return new System.Array[0];
        }

        /// <summary>
        /// Получение массива, содержащего отборы отчета
        /// </summary>
        /// <returns>массив, содержащий отборы отчета</returns>
        public System.Array Otbors()
        {
            if (m_otbors.Count > 0)
                return m_otbors.ToArray(System.Type.GetType("Allabex.Reports.ReportOtbor"));
            return new System.Array[0];
        }

        /// <summary>
        /// Получение массива, содержащего поля детализации отчета
        /// </summary>
        /// <returns>массив, содержащий поля детализации отчета</returns>
        public System.Array Trees()
        {
            if (m_trees.Count > 0)
                return m_trees.ToArray(System.Type.GetType("Allabex.Reports.ReportTree"));
            return new System.Array[0];
        }

        /// <summary>
        /// Получение массива, содержащего варианты отчета, доступные пользователю
        /// </summary>
        /// <returns>массив, содержащий варианты отчета, доступные пользователю</returns>
        public System.Array Variants()
        {
            // Variants come in list order: load order, with renamed variants moved to the end.
            if (m_variants.Count > 0)
                return m_variants.ToArray(System.Type.GetType("Allabex.Reports.ReportVariant"));
            return new System.Array[0];
        }

        /// <summary>
        /// Получение названия отчета
        /// </summary>
        /// <returns>названия отчета</returns>
        public string Title()
        {
            return m_title;
        }

        /// <summary>
        /// Получение линка отчета
        /// </summary>
        /// <returns>линка отчета</returns>
        public int Link()
        {
            return m_link;
        }

        /// <summary>
        /// Получение типа настроек отчета
        /// </summary>
        /// <returns>тип настроек отчета</returns>
        public bool ReportType()
        {
            return m_type;
        }

        /// <summary>
        /// Получение признака использования механизма вариантов отчета
        /// </summary>
        /// <returns>признак использования вариантов</returns>
        public bool UseVariant()
        {
            return m_useVariant;
        }

        /// <summary>
        /// Taken from SQUERY_USER_VARIANT, empty when there is none; setActiveVariant replaces it
        /// without any checks.
        /// </summary>
        public string getActiveVariant()
        {
            return m_activeVariant;
        }

        /// <summary>
        /// Either the SQUERY_USER_FILTER value or the link of the user's SQUERY_FILTER row.
        /// SetUserValue uses it to pick the user's filter rows.
        /// </summary>
        public string getUserFilter()
        {
            return m_userFilter;
        }

        public string Code()
        {
            return m_code;
        }


        public void setActiveVariant(string val)
        {
            m_activeVariant = val;
        }

        /// <summary>
        /// The user link passed to the constructor, kept as a string.
        /// </summary>
        public string UserID()
        {
            return m_user;
        }

        /// <summary>
        /// класс для сортировки настроек отчета
        /// </summary>
        public class ReportControlsSorter : IComparer
        {
            /// <summary>
            /// The rule is picked from x's runtime type and y is cast to the same type, so each
            /// list must hold a single type. Common settings compare by Code with String.Compare,
            /// where a null code sorts first. Otbors and trees compare by their Orders difference,
            /// so lower order comes first. Any other type compares equal.
            /// </summary>
            int IComparer.Compare(Object x, Object y)
            {
                //сравнение двух объектов типа ReportCommonControl
                if (x.GetType() == System.Type.GetType("Allabex.Reports.ReportCommonControl"))
                    return String.Compare(((ReportCommonControl)x).Code(), ((ReportCommonControl)y).Code());
                
                //сравнение двух объектов типа ReportOtbor
                if (x.GetType() == System.Type.GetType("Allabex.Reports.ReportOtbor"))
                    return ((ReportOtbor)x).Orders() - ((ReportOtbor)y).Orders();

                //сравнение двух объектов типа ReportTree
                if (x.GetType() == System.Type.GetType("Allabex.Reports.ReportTree"))
                    return ((ReportTree)x).Orders() - ((ReportTree)y).Orders();

                return 0;
            }
        }

        /// <summary>
        /// класс для сортировки настроек отчета
        /// </summary>
        public class ReportControlsSorterOrders : IComparer
        {
            /// <summary>
            /// Same as ReportControlsSorter, except that common settings also compare by Orders;
            /// used by SortByOrders.
            /// </summary>
            int IComparer.Compare(Object x, Object y)
            {
                //сравнение двух объектов типа ReportCommonControl
                if (x.GetType() == System.Type.GetType("Allabex.Reports.ReportCommonControl"))
                    return ((ReportCommonControl)x).Orders() - ((ReportCommonControl)y).Orders();

                //сравнение двух объектов типа ReportOtbor
                if (x.GetType() == System.Type.GetType("Allabex.Reports.ReportOtbor"))
                    return ((ReportOtbor)x).Orders() - ((ReportOtbor)y).Orders();

                //сравнение двух объектов типа ReportTree
                if (x.GetType() == System.Type.GetType("Allabex.Reports.ReportTree"))
                    return ((ReportTree)x).Orders() - ((ReportTree)y).Orders();

                return 0;
            }
        }

        /// <summary>
        /// класс для сортировки настроек отчета
        /// </summary>
        public class ReportControlsLinkSorter : IComparer
        {
            /// <summary>
            /// Orders by Link difference: links 120 and 125 give -5, so lists sort ascending by
            /// link. ReportControls uses it both to sort and for BinarySearch with link-only probe
            /// objects, and the search works only on a list sorted with this same comparer.
            /// </summary>
            int IComparer.Compare(Object x, Object y)
            {
                //поиск объекта типа ReportCommonControl
                if (x.GetType() == System.Type.GetType("Allabex.Reports.ReportCommonControl"))
                    return ((ReportCommonControl)x).Link() - ((ReportCommonControl)y).Link();

                //поиск объекта типа ReportOtbor
                if (x.GetType() == System.Type.GetType("Allabex.Reports.ReportOtbor"))
                    return ((ReportOtbor)x).Link() - ((ReportOtbor)y).Link();

                //поиск объекта типа ReportTree
                if (x.GetType() == System.Type.GetType("Allabex.Reports.ReportTree"))
                    return ((ReportTree)x).Link() - ((ReportTree)y).Link();

                return 0;
            }
        }
    }
}
