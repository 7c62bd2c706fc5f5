using Allabex.Core.DomainObjects.Nodes;
using Allabex.DbClient;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.List;
using Allabex.WebNext.Core.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Base init request shared by lists and dictionaries. The cache is required. Filters, the
    /// union, sorting and user links shape the initial data. Checked client ids map to ints, and
    /// addModes and addInitParams carry extra named values.
    /// </summary>
    public class OldListDictInitRequestDto
    {
        [Required]
        public SqliteCache cache { get; set; }

        public Dictionary<string, object> addModes { get; set; }

        public Dictionary<object, int> checkedOnClient { get; set; }

        public string idProperty { get; set; }

        public string customFilter { get; set; }

        /// <summary>
        /// Ключ метода "правильной обработки строк"
        /// </summary>
        public string rou { get; set; }

        /// <summary>
        /// Словарь [наименование параметра, значение параметра] для задания параметров в регламентном отчете "на лету" 
        /// с формой инициализации клиента.
        /// Параметры могут задаться в подключаемом скрипте ClientInitRequest_Loader.js или при формировании пакета авторазгрузки клиента. 
        /// </summary>
        public Dictionary<string, object> addInitParams { get; set; }

        public string filters { get; set; }

        public string filtersUnion { get; set; }

        public DocumentListSorter[] sort { get; set; }

        public List<string> userLinks { get; set; }
    }
}
