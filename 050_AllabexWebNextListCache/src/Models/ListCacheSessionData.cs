using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Allabex.WebNext.ListCache.Models
{
    /// <summary>
    /// Per-session list state, serialized with Newtonsoft.Json; properties marked JsonProperty,
    /// including the internal ones, are kept across a round trip.
    /// </summary>
    [Serializable]
    public class ListCacheSessionData
    {
        [JsonProperty]
        public Guid DataGuid { get; set; }
        [JsonProperty]
        public string SessionId { get; set; }

        /// <summary>
        /// Null when CacheInfo is not set.
        /// </summary>
        internal string DbSchema => CacheInfo?.DbSchema;
        /// <summary>
        /// Информация об используемом временном представлении БД списка
        /// </summary>
        [JsonProperty]
        internal CacheInfo CacheInfo { get; set; }
        /// <summary>
        /// Without JsonProperty these two public settings are still serialized by Newtonsoft's
        /// default rules.
        /// </summary>
        public bool UseDeferredProcessing { get; set; }
        public string GroupColumn { get; set; }
        [JsonProperty]
        internal bool HasDeferredProcessing { get; set; }
        [JsonProperty]
        internal CacheTables CacheTables { get; set; }
        /// <summary>
        /// Схемы колонок представления БД
        /// </summary>
        [JsonProperty]
        public TableSchema TableSchema { get; set; }
        /// <summary>
        /// Схема колонок основной таблицы БД
        /// </summary>
        [JsonProperty]
        public TableSchema TableSchemaNoCache { get; set; }
        /// <summary>
        /// Схема колонок таблицы БД с плоскими данными
        /// </summary>
        [JsonProperty]
        public TableSchema TableSchemaMarked { get; set; }
        [JsonProperty]
        public DocumentListAdjuster DataAdjuster { get; set; }
        [JsonProperty]
        public string[] Columns { get; set; }
        /// <summary>
        /// Колонка с меткой объекта
        /// </summary>
        [JsonProperty]
        public string ColumnChecked { get; set; }
        /// <summary>
        /// Колонка с меткой выбранного объекта
        /// </summary>
        [JsonProperty]
        public string ColumnCheckedOrder { get; set; }
        /// <summary>
        /// Колонка с ключом
        /// </summary>
        [JsonProperty]
        public string ColumnRelKey { get; set; }
        /// <summary>
        /// Колонка с родительским ключом
        /// </summary>
        [JsonProperty]
        public string ColumnRelUp { get; set; }
        /// <summary>
        /// The attribute stands above the summary; the total is taken before any filter, while
        /// FilteredRowsCount holds the count after it.
        /// </summary>
        [JsonProperty]
        /// <summary>
        /// Общее количество строк в представлении
        /// </summary>
        public int RowsCount { get; set; }
        [JsonProperty]
        public int FilteredRowsCount { get; set; }
        /// <summary>
        /// Derived from FilterCondition and not stored, so an empty condition counts as no filter.
        /// </summary>
        [JsonIgnore]
        public bool HasFilter => !string.IsNullOrEmpty(FilterCondition);
        /// <summary>
        /// Список колонок, по которым фильтр применен
        /// </summary>
        [JsonProperty]
        public string[] FilterColumns { get; set; }
        /// <summary>
        /// Применен ли фильтр ранней загрузки к представлению
        /// </summary>
        [JsonProperty]
        public string FilterCondition { get; set; }
        /// <summary>
        /// Each entry pairs a column name with a flag; the meaning of the flag is set by the code
        /// that reads it.
        /// </summary>
        [JsonProperty]
        public Tuple<string, bool>[] SortColumns { get; set; }
        [JsonProperty]
        public Tuple<string, bool>[] DefaultSortColumns { get; set; }
        [JsonProperty]
        public int[] ExLinks { get; set; }
        [JsonProperty]
        public List<string> SummariesColumns { get; set; }
        [JsonProperty]
        public string UserName { get; set; }
        /// <summary>
        /// Only code in this assembly can assign it, yet JsonProperty lets deserialization set it.
        /// </summary>
        [JsonProperty]
        public ConnectionSettings CacheConnectionSettings { get; internal set; }
        /// <summary>
        /// Идентификатор клиентского приложения
        /// </summary>
        [JsonProperty]
        public string ClientId { get; set; }
    }
}
