/*
 * Fills a status result from a DataSet whose last table carries the status row, while earlier
 * tables may hold the query results. When that last table has exactly one row, its NUM and STATE
 * columns are read and the whole DataSet is kept in Data. Otherwise all three properties stay as
 * they were. The base Initialize runs either way.
 */
using System;
using System.Data;
using Allabex.Smev.Utils.Utils;

namespace Allabex.Smev.DomainObjects.Result
{
    /// <summary>
    /// Результат получения данных о статусе запроса
    /// </summary>
    [Serializable]
    public class DataStatusResult : BaseResult,IComeStatusResult
    {
        /// <summary>
        /// Внутренний номер
        /// </summary>
        public string Num
        {
            get { return num; }
            set { num = value; }
        }
        String num;

        /// <summary>
        /// Статус запроса
        /// </summary>
        public string State
        {
            get { return state; }
            set { state = value; }
        }
        String state;

        /// <summary>
        /// Результаты запроса
        /// </summary>
        public DataSet Data
        {
            get { return data; }
            set { data = value; }
        }
        DataSet data;

        /// <summary>
        /// Инициализация полей
        /// </summary>
        public override void Initialize(object obj)
        {
            // This local shadows the field, so the field is set only through the Data property
            // further down.
            DataSet data = obj as DataSet;
            if (data != null && data.Tables.Count > 0)
            {
                // With three tables, for example, index 2 is checked for the status row and tables
                // 0 and 1 are reached only through Data, which still includes the status table.
                if (data.Tables[data.Tables.Count - 1].Rows.Count == 1)
                {
                    Num = DataSetUtils.GetCellValue(data, data.Tables.Count - 1, 0, "NUM").ToString();
                    State = DataSetUtils.GetCellValue(data, data.Tables.Count - 1, 0, "STATE").ToString();
                    this.Data = data;
                }
            }
            base.Initialize(obj);
        }
    }
}
