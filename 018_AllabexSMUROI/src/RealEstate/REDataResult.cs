using System.Collections.Generic;

namespace Allabex.SMU.ROI.RealEstate
{
    /// <summary>
    /// Класс REDataResult. Хранит результаты обработки данных.
    /// </summary>
    public class REDataResult
    {
        /// <summary>
        /// Сами данные
        /// </summary>
        private System.Data.DataSet data;

        /// <summary>
        /// Null until assigned. The setter stores the caller's DataSet reference, so later changes
        /// to that DataSet show here.
        /// </summary>
        public System.Data.DataSet Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Сообщение
        /// </summary>
        private string message;

        /// <summary>
        /// Null until assigned, because no default message is ever set here.
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Список неизвестных полей
        /// </summary>
        public readonly List<REUnknownField> UnknownFields = new List<REUnknownField>();

        /// <summary>
        /// Детальный лог
        /// </summary>
        public readonly List<RELog> Log = new List<RELog>();
    }
}
