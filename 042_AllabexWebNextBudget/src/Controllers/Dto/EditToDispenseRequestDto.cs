using System.Collections.Generic;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// One record of object properties plus an integer operation code selecting the kind of change.
    /// </summary>
    public class EditToDispenseRequestDto : DispenseKeyDto
    { 
        /// <summary>
        /// Поле. Данные объекта расщепления (свойства объекта)
        /// </summary>
        [JsonProperty("record")]
        public Dictionary<string,object> Record { get; set; }
        /// <summary>
        /// Операция изменения
        /// </summary>
        [JsonProperty("operation")]
        public int Operation { get; set; }
        
    }
}
