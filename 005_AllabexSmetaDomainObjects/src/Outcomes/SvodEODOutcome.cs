using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;

namespace Allabex.Smeta.DomainObjects.Outcomes
{
	[System.SerializableAttribute()]
	public class SvodEODOutcome : IRelationalOutcomeSet
	{

		/// <summary>
		/// Public fields that are null by default; no logic in this class sets them.
		/// </summary>
		public Dictionary<string, string> FileAttributes = null;
		public string CounterName = null;
		public string FileName = null;
		public List<string> HandledFiles = null;
		public string ArchiveFileName;
		public string RelationPath = null;
		public string Guid = null;
		public string HtmlLog = null;
		public IRelationalOutcomeSet ParentDoc = null;
		public List<IRelationalOutcomeSet> Appendixes = null;
		public string Type = null;

		#region Члены IRelationalOutcomeSet

		/// <summary>
        /// Список выходных объектов
        /// </summary>
        public List<IRelationalOutcomeSet> List { get; set; }

        /// <summary>
        /// Код выходного объекта
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Код протокола, который следует выполнить над данным объектом
        /// </summary>
        public string ProtocolID { get; set; }

        /// <summary>
        /// Содержимое объекта
        /// </summary>
        public DataSet Data { get; set; }

        public bool IsIncomplete { get; set; }

        /// <summary>
        /// Числовой идентификатор объекта
        /// </summary>
        public int IntId { get; set; }

        /// <summary>
        /// Параметры
        /// </summary>
        public Dictionary<string, object> Property { get; set; }

        /// <summary>
        /// Имя таблицы с данными для создания структуры справочника
        /// </summary>
        public string DictInitTableName { get; set; }

        /// <summary>
        /// Таблица с протоколом события выполнения протокола события над данным объектом
        /// </summary>
        public DataSet Protocol { get; set; }

        /// <summary>
        /// Справочники, необходимые для этого документа
        /// </summary>
        public List<DataTable> Dictionaries { get; set; }


        /// <summary>
        /// Архив?
        /// </summary>
        public bool IsArchive { get; set; }

        /// <summary>
        /// Тип выгрузки
        /// </summary>
        public string ExportType { get; set; }

        /// <summary>
        /// Информация для отчета
        /// </summary>
        public DataTable ExportInfo { get; set; }

        /// <summary>
        /// Copy and Clone both always return null; they do not duplicate the object.
        /// </summary>
        public IRelationalOutcomeSet Copy()
        {
            return null;
        }

        public IRelationalOutcomeSet Clone()
        {
            return null;
        }
        #endregion
    }
}
