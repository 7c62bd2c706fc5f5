using System.Collections.Generic;

using Newtonsoft.Json;

using Allabex.Core.DomainObjects.FileArchive;
using Allabex.FileArchive.DomainObjects.OutcomeIdentifiers;

using Allabex.WebNext.FileArchive.Models;

namespace Allabex.WebNext.FileArchive.Dto
{
    /// <summary>
    /// Request to save a changed card to the archive. JSON names are set explicitly, so the C#
    /// names can change freely. Each inner list of AttributesList is one selectable attribute set,
    /// and Files lists the files to store with their document ids.
    /// </summary>
    public class SaveEcardChangesRequestDto
    {
        /// <summary>
        /// Карточка, которую нужно отправить в архив
        /// </summary>
        [JsonProperty("ecard")]
        public EcardInstance Ecard { get; set; }
        /// <summary>
        /// Идентификатор сущности, в контексте которой мы отправляем карточку в архив
        /// </summary>
        [JsonProperty("identifier")]
        public EcardIdentifier Identifier { get; set; }

        /// <summary>
        /// Список наборов атрибутов, возможных для выбора для сохраняемой карточки.
        /// </summary>
        [JsonProperty("attributesList")]
        public List<List<string>> AttributesList { get; set; }
        /// <summary>
        /// Режим документа
        /// </summary>
        [JsonProperty("documentMode")]
        public string DocumentMode { get; set; }
        /// <summary>
        /// Файлы
        /// </summary>
        [JsonProperty("files")]
        public List<SaveFiles> Files { get; set; }

        /// <summary>
        /// ИД источника данных в EOD
        /// </summary>
        [JsonProperty("objCode")]
        public string ObjCode { get; set; }
    }
}
