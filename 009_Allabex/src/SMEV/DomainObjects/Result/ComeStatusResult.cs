/*
 * Fills a status result from a DataSet that holds exactly one table with exactly one row, reading
 * that row's NUM and STATE columns into Num and State. Any other shape leaves both properties
 * unset. The object is passed to the base Initialize in every case, whether or not the fields were
 * filled.
 */
using System;
using System.Data;
using Allabex.Smev.DomainObjects.Result;
using Allabex.Smev.Utils.Utils;

namespace Allabex.Smev.DomainObjects.Result
{
    /// <summary>
    /// Результат получения данных о статусе запроса
    /// </summary>
    [Serializable]
    public class ComeStatusResult : BaseResult,IComeStatusResult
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
        /// Инициализация полей
        /// </summary>
        public override void Initialize(object obj)
        {
            DataSet data = obj as DataSet;
            if (data != null && data.Tables.Count == 1)
            {
                // If the table has zero rows or several rows, it is not read as a status answer,
                // so Num and State keep whatever values they already hold.
                if (data.Tables[0].Rows.Count == 1)
                {
                    Num = DataSetUtils.GetCellValue(data,0,0, "NUM").ToString();
                    State = DataSetUtils.GetCellValue(data, 0, 0, "STATE").ToString();
                }
            }
            base.Initialize(obj);
        }
    }
}
