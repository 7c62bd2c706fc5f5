using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Meta.DomainModels;
using Allabex.Meta.DomainObjects;
using Allabex.Utilities.Serialization;
using SettingsOutcome = Allabex.Meta.DomainObjects.DocumentSettingsOutcome;

namespace Allabex.WebNext.Core.SmartPlatform
{
    /// <summary>
    /// Модель документа из метаданных
    /// </summary>
    [Serializable]
    [SaveOutcome]
    public class SimpleDocumentModel : BaseDocumentModel, IDocumentModel, IDocumentParameters, IEODEvent, IMemoryPool
    {
        private string m_objectCode;
        private string m_eodLastImportEventLink;
        private string m_eodLastExportEventLink;
        private string m_tempDbFileName;
        private bool m_doNotProcessParentModel;
        private DocumentLink m_activeLink;
        private List<DocumentLink> m_checkedLinks;
        private string m_toolbarProfileVersion;
        
        /// <summary>
        /// Код объекта
        /// </summary>
        public string ObjectCode
        {
            get => this.m_objectCode; set => this.m_objectCode = value;
        }

        /// <summary>
        /// Маска доступа
        /// </summary>
        public ObjAccessMask AccessMask => ObjAccessMask.Any;

        /// <summary>
        /// Получить значение параметра из коллекции
        /// </summary>
        /// <param name="key">Ключ значения</param>
        /// <returns>Значение параметра из коллекции</returns>
        public virtual object GetValueFromMemoryPool(string key)
        {
            // A missing key returns DBNull rather than null, which callers then see as a non-null
            // value.
            if (!this.MemoryPool.Contains(key))
                return DBNull.Value;
            return MemoryPool[key];
        }

        #region Методы ISessionDescriptor interface

        /// <summary>
        /// Полный код закрывания, преобразуется в InnerCloseCode в непосредственно пользовательском сервисе
        /// </summary>
        public virtual string CloseCode
        {
            get
            {
                return DocumentSettings?.CloseCode;
            }
            // Assignment is ignored; the value always comes from DocumentSettings.
            set { }
        }

        /// <summary>
        /// Уникальный код идентификатора сессии
        /// </summary>
        public virtual string CloseCodeUnique
        {
            get
            {
                return DocumentSettings?.CloseCodeUnique;
            }
            // Assignment is ignored; the value always comes from DocumentSettings.
            set { }
        }

        /// <summary>
        /// Уникальный код идентификатора сессии
        /// </summary>
        public string UniqueColumnId
        {
            get
            {
                // The unique code takes priority, and CloseCode is used when it is null or empty.
                if (!string.IsNullOrEmpty(CloseCodeUnique))
                {
                    return CloseCodeUnique;
                }
                return CloseCode;
            }
        }

        #endregion

        #region Методы IEODEvent interface

        /// <summary>
        /// Ссылка на событие выгрузки для сравнения
        /// </summary>
        public string EODLastImportEventLink
        {
            get { return this.m_eodLastImportEventLink; }
            set { this.m_eodLastImportEventLink = value; }
        }

        /// <summary>
        /// Ссылка на событие выгрузки для реализации
        /// </summary>
        public string EODLastExportEventLink
        {
            get { return this.m_eodLastExportEventLink; }
            set { this.m_eodLastExportEventLink = value; }
        }

        /// <summary>
        /// Имя файла временной БД
        /// </summary>
        public string TempDbFileName
        {
            get { return this.m_tempDbFileName; }
            set { this.m_tempDbFileName = value; }
        }
        #endregion

        /// <summary>
        /// Коллекция для хранения данных
        /// </summary>
        [XmlIgnore]
        public StringObjDictionary MemoryPool { get; } = new StringObjDictionary();

        /// <summary>
        /// Данные с созданием таблиц из метаданных
        /// </summary>
        public new SchemableRelationalOutcome Outcome
        {
            // The cast throws if the base outcome was set to a type other than
            // SchemableRelationalOutcome.
            get => (SchemableRelationalOutcome)base.Outcome;
            set => base.Outcome = value;
        }

        /// <summary>
        /// IDocumentSettingsModel
        /// </summary>
        public DocumentSettingsModel DocumentSettingsModel { get; set; }

        /// <summary>
        /// Настройки документа (xml)
        /// </summary>
        [XmlIgnore]
        public DocumentSettingsOutcome DocumentSettings { get; set; }

        /// <summary>
        /// IDocumentSchemaModel
        /// </summary>
        public IDocumentSchemaModel DocumentSchemaModel { get; set; }

        /// <summary>
        /// Схема документа (xml)
        /// </summary>
        [XmlIgnore]
        public DocumentSchemaOutcome2 DocumentSchema { get; set; }

        /// <summary>
        /// Признак, что тип документа - Черновик
        /// </summary>
        [XmlIgnore]
        public virtual bool IsDocumentDraft => DocumentSettings != null && (DocumentSettings.DocumentType & SettingsOutcome.DocumentTypes.Draft) == SettingsOutcome.DocumentTypes.Draft;

        /// <summary>
        /// Draft is a flag bit, so a type combining Draft with other flags still counts as a draft.
        /// </summary>
        public static bool IsDraft(DocumentSettingsOutcome.DocumentTypes type)
        {
            return (type & SettingsOutcome.DocumentTypes.Draft) == SettingsOutcome.DocumentTypes.Draft;
        }

        /// <summary>
        /// Должен ли обрабатываться родительский документ при наличии связи
        /// </summary>
        public bool DoNotProcessParentModel
        {
            get => this.m_doNotProcessParentModel;
            set => this.m_doNotProcessParentModel = value;
        }

        /// <summary>
        /// Активная связь
        /// </summary>
        public DocumentLink ActiveLink
        {
            get => this.m_activeLink;
            set => this.m_activeLink = value;
        }

        /// <summary>
        /// Отмеченные связи
        /// </summary>
        public List<DocumentLink> CheckedLinks
        {
            get => this.m_checkedLinks;
            set => this.m_checkedLinks = value;
        }

        /// <summary>
        /// Версия Toolbar
        /// </summary>
        public string ToolbarProfileVersion
        {
            get => this.m_toolbarProfileVersion;
            set => this.m_toolbarProfileVersion = value;
        }

        /// <summary>
        /// GetCacheMode
        /// </summary>
        /// <returns></returns>
        public override CACHE_MODE GetCacheMode()
        {
            return CACHE_MODE.DataSource;
        }

        /// <summary>
        /// Получить список активных или отмеченных документов (для команд работы со списком документов)
        /// </summary>
        /// <returns></returns>
        public virtual List<DocumentLink> GetCheckedDocuments()
        {
            // The active link is used only when nothing is checked; with neither, the result is
            // the checked list as it stands, which may be null or empty.
            if (this.CheckedLinks == null || this.CheckedLinks.Count == 0)
            {
                if (this.ActiveLink != null)
                {
                    return new List<DocumentLink>() { this.ActiveLink };
                }
            }
            return this.CheckedLinks;
        }

        /// <summary>
        /// Группы документов (если из списка)
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<string>> GetDocumentGroups(List<string> links)
        {
            return GetDocumentGroups(links.Select(link => new DocumentLink(link)).ToList());
        }

        /// <summary>
        /// GetDocumentGroups
        /// </summary>
        /// <param name="links"></param>
        /// <returns></returns>
        public Dictionary<string, List<string>> GetDocumentGroups(List<DocumentLink> links)
        {
            var stringGroup = GetDocumentGroups(links, false, out var _);
            // Each entry holds the object code, the link and the object code again, so index 1
            // picks out the link.
            return stringGroup.Keys.ToDictionary(group => group, group => stringGroup[group].Select(value => value[1]).ToList());
        }

        /// <summary>
        /// GetDocumentGroups
        /// </summary>
        /// <param name="links"></param>
        /// <param name="objectLinkPriority"></param>
        /// <param name="getObjCode"></param>
        /// <returns></returns>
        public Dictionary<string, List<string[]>> GetDocumentGroups(List<string> links, bool objectLinkPriority, out bool getObjCode)
        {
            return GetDocumentGroups(links.Select(link => new DocumentLink(link)).ToList(), objectLinkPriority, out getObjCode);
        }

        /// <summary>
        /// GetDocumentGroups
        /// </summary>
        /// <param name="links"></param>
        /// <param name="objectLinkPriority"></param>
        /// <param name="getObjCode"></param>
        /// <returns></returns>
        public virtual Dictionary<string, List<string[]>> GetDocumentGroups(List<DocumentLink> links, bool objectLinkPriority, out bool getObjCode)
        {
            // The base model puts every link in one group keyed by ObjectCode, so a null
            // ObjectCode makes the dictionary constructor throw.
            getObjCode = false;
            return new Dictionary<string, List<string[]>>
            {
                {
                    ObjectCode,
                    links.Select(link => new[] { ObjectCode, link.Link, ObjectCode }).ToList()
                }
            };
        }

        /// <summary>
        /// GetDocumentGroups
        /// </summary>
        /// <param name="objectCode"></param>
        /// <param name="links"></param>
        /// <returns></returns>
        public Dictionary<string, List<string[]>> GetDocumentGroups(string objectCode, List<string> links)
        {
            return new Dictionary<string, List<string[]>>
            {
                {
                    objectCode,
                    links.Select(link => new[] { objectCode, link, objectCode }).ToList()
                }
            };
        }

        /// <summary>
        /// Создать объект таблицы (DataTable), используя схему документа DocumentEditSchemaOutcome
        /// </summary>
        /// <returns>Объект таблицы DataTable</returns>
        public DataTable PrepareDataTableBySchema()
        {
            DataTable dataTable = new DataTable();
            if (DocumentSchema?.ControlSchemas == null)
                return dataTable;

            foreach (ControlSchema2 schema in DocumentSchema.ControlSchemas.Values)
            {
                // Columns without a name are skipped, and duplicate column names keep only the
                // first schema.
                if (!string.IsNullOrEmpty(schema.ColumnName) && !dataTable.Columns.Contains(schema.ColumnName))
                {
                    DataColumn dataColumn = dataTable.Columns.Add(schema.ColumnName);
                    dataColumn.Caption = schema.Title;
                    if (ControlAttributes.IsCheckedColumn(schema.AspType) || ControlAttributes.IsCheckedColumn(schema.Type))
                    {
                        // The "~CHK_" and "~IMG_" caption prefixes mark checkbox and image
                        // columns; a column that is both gets "~IMG_~CHK_".
                        dataColumn.Caption = "~CHK_" + dataColumn.Caption;
                    }
                    if (string.Compare(schema.AspType, "IMAGE", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        dataColumn.Caption = "~IMG_" + dataColumn.Caption;
                    }
                    if (schema.Type == ControlType.Date)
                    {
                        // Date controls become DateTime columns, while all other columns keep the
                        // default string type.
                        dataColumn.DataType = typeof(DateTime);
                    }
                }

            }
            return dataTable;
        }

        /// <summary>
        /// Получить настройки объекта
        /// </summary>
        public override SerializableDictionary<string, string> GetSettings()
        {
            // This throws when DocumentSettings has not been assigned.
            return DocumentSettings.Properties;
        }

        /// <summary>
        /// SimpleDocumentModel contstructor
        /// </summary>
        /// <param name="modelContext"></param>
        /// <param name="adapter"></param>
        public SimpleDocumentModel(IModelContext modelContext, Allabex.Core.DomainObjects.Abstract.Adapters.IAdapter adapter) : base(modelContext, adapter)
        {
        }
    }
}
