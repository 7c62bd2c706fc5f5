/*
 * Carries archive task arguments: a card type, a title, the ecards, document link strings, and an
 * error flag with a message. The public parameterless constructor lets Newtonsoft.Json create an
 * empty instance and then fill its properties by key.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using CoreDOFA = Allabex.Core.DomainObjects.FileArchive;
namespace Allabex.WebNext.FileArchive.Dto
{
    public class TaskArgumentsDto
    {
        /// <summary>
        /// Тип карточки для отправки в архив
        /// </summary>
        [JsonProperty("cardType")]
        public string CardType { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        /// <summary>
        /// Карточки для отправки в архив
        /// </summary>
        [JsonProperty("ecards")]
        public List<CoreDOFA.EcardInstance> Ecards { get; set; }
        [JsonProperty("docLinkList")]
        public List<string> DocLinkList { get; set; }
        [JsonProperty("isError")]
        public bool IsError { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
        public TaskArgumentsDto() { }
        /// <summary>
        /// Sets only the four given values; IsError stays false and Message stays null unless they
        /// are set afterwards.
        /// </summary>
        public TaskArgumentsDto(string cardType, string title, List<CoreDOFA.EcardInstance> ecards, List<string> docLinkList)
        {
            CardType = cardType;
            Title = title;
            Ecards = ecards;
            DocLinkList = docLinkList;
        }
    }
}
