using System.Collections.Generic;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Adds, edits and deletes for correspondences in one request. Deletes are given by integer
    /// link only.
    /// </summary>
    public class EditDispensedCorrRequestDto : DispenseKeyDto
    {
        /// <summary>
        /// Поле. Список новых корреспонденций
        /// </summary>
        [JsonProperty("addedRows")]
        public List<Dictionary<string, object>> AddedRows { get; set; }
        /// <summary>
        /// Поле. Список корреспонденций для внесения изменений
        /// </summary>
        [JsonProperty("editRows")]
        public List<Dictionary<string, object>> EditRows { get; set; }
        /// <summary>
        /// Поле. Список удаляемых корреспонденций
        /// </summary>
        [JsonProperty("deleteLinks")]
        public List<int> DeleteLinks { get; set; }
    }
}
