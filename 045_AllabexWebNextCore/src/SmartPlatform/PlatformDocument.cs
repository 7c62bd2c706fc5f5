using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Serialization.Json;
using Allabex.Meta.DomainObjects;
using Allabex.Core.Data.DataSchema;

namespace Allabex.WebNext.Core.SmartPlatform
{
    /// <summary>
    /// Метадокумент
    /// </summary>
    public class PlatformDocument
    {
        /// <summary>
        /// -1 marks that no current index has been set.
        /// </summary>
        private int m_currentIndex = -1;
        private Dictionary<int, int> m_dataIndexes = new Dictionary<int, int>();
        private List<string> m_cleanExceptionKeys;
        
        /// <summary>
        /// Источник данных
        /// </summary>
        public DataSource DataSource;

        /// <summary>
        /// Модель документа
        /// </summary>
        [XmlIgnore]
        public SimpleDocumentModel DocumentOutcomeModel;

        /// <summary>
        /// PlatformDocument
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="settingsOutcome">DocumentSettingsOutcome</param>
        /// <param name="documentEditSchemaOutcome">Схема редактирования</param>
        /// <param name="outcome">Данные</param>
        public PlatformDocument(DataSource dataSource, DocumentSettingsOutcome settingsOutcome, DocumentEditSchemaOutcome documentEditSchemaOutcome, SchemableRelationalOutcome outcome)
        {
            // The model is resolved before Outcome, settings and schema are assigned, and
            // PrepareActiveDataIndexes reads Outcome, so this order must be kept.
            DataSource = dataSource;
            DocumentOutcomeModel = SimpleModelProvider.ResolveModel<SimpleDocumentModel>(dataSource);
            DocumentOutcomeModel.Outcome = outcome;
            DocumentOutcomeModel.DocumentSettings = settingsOutcome;
            DocumentOutcomeModel.DocumentSchema = documentEditSchemaOutcome;
            DataIndexes = PrepareActiveDataIndexes();
            DataIndex = 0;
        }

        /// <summary>
        /// Подготовить индексы строк для всех таблиц (если строки сгруппированы)
        /// </summary>
        /// <returns></returns>
        private Dictionary<int, int> PrepareActiveDataIndexes()
        {
            // Keys are 1-based table positions in the data set order, matching TableOrder; an
            // empty dictionary results when there is no data.
            Dictionary<int, int> result = new Dictionary<int, int>();
            SchemableRelationalOutcome outcome = DocumentOutcomeModel.Outcome;
            if (outcome != null && outcome.Data != null)
            {
                int i = 1;
                foreach (DataTable dataTable in outcome.Data.Tables)
                {
                    result.Add(i++, GetDataRowIndex(dataTable?.TableName));
                }
            }
            return result;
        }

        /// <summary>
        /// Определить строку, откуда брать значения
        /// </summary>
        /// <param name="tableName">Имя таблицы</param>
        /// <returns>Индекс строки, откуда брать значения</returns>
        protected virtual int GetDataRowIndex(string tableName)
        {
            // The base class starts every table at row 0; subclasses can choose another starting
            // row per table name.
            return 0;
        }

        /// <summary>
        /// TableOrder
        /// </summary>
        public int TableOrder
        {
            get; set;
        }

        /// <summary>
        /// Индекс строки в таблице
        /// </summary>
        [PlatformJsonIgnore]
        public int DataIndex
        {
            get; set;
        }

        /// <summary>
        /// Индексы строк для всех таблиц (если строки сгруппированы), key - PlatformDocument.TableOrder
        /// </summary>
        public Dictionary<int, int> DataIndexes
        {
            get { return this.m_dataIndexes; }
            set { this.m_dataIndexes = value; }
        }

        /// <summary>
        /// Признак документов с 4-х строчным хидером
        /// </summary>
        [PlatformJsonIgnore]
        public bool MultiRowHeader
        {
            get;
            set;
        }

        /// <summary>
        /// Таблица исключения из проверки защиты маппинга параметров данных - поэтому Public
        /// </summary>
        public List<string> PublicArgumentKeys
        {
            // The list is created on first access, so this property never returns null.
            get { return this.m_cleanExceptionKeys ?? (this.m_cleanExceptionKeys = new List<string>()); }
        }

        /// <summary>
        /// Задача, выполняемая по выполнению шага задачи
        /// </summary>
        public string OnCompleteStepTaskName
        {
            get;
            set;
        }

        /// <summary>
        /// Задача, выполняемая по выполнению всей задачи
        /// </summary>
        public string OnCompleteTaskName
        {
            get;
            set;
        }

        /// <summary>
        /// Признак вызова из списка
        /// </summary>
        public bool FromList
        {
            get;
            set;
        }

        /// <summary>
        /// Текущий индекс
        /// </summary>
        public int CurrentIndex
        {
            get { return this.m_currentIndex; }
            set { this.m_currentIndex = value; }
        }
    }
}
