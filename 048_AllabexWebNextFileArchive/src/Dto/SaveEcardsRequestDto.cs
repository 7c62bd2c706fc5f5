using System.Collections.Generic;

using Newtonsoft.Json;

using Allabex.Core.DomainObjects.FileArchive;

using Allabex.WebNext.FileArchive.Models;

namespace Allabex.WebNext.FileArchive.Dto
{
    /// <summary>
    /// Класс дто для запроса маунта
    /// </summary>
    public class SaveEcardsRequestDto
    {
        /// <summary>
        /// Аргументы запроса
        /// </summary>
        [JsonProperty("fileArchiveTaskArguments")]
        public FileArchiveTaskArguments FileArchiveTaskArguments { get; set; }
        /// <summary>
        /// Список файлов
        /// </summary>
        [JsonProperty("files")]
        public List<SaveFiles> Files { get; set; }
        /// <summary>
        /// Идентификатор задачи
        /// </summary>
        [JsonProperty("taskId")]
        public string TaskId { get; set; }
        /// <summary>
        /// ИД источника данных в EOD
        /// </summary>
        [JsonProperty("objCode")]
        public string ObjCode { get; set; }
    }
}
