using System;

namespace Allabex.SMU.DomainObjects.Data.Smev
{
    /// <summary>
    /// Полное описание входящего документа
    /// </summary>
    [Serializable]
    public class ComeDocDescription
    {
        /// <summary>
        /// Ссылка на документ (для SMEV3 - document, для SMEV2 - string) 
        /// </summary>
        public object Link
        {
            // This is typed as object because it holds a document object for SMEV3 and a string
            // for SMEV2. Readers must check the runtime type before casting.
            get; set;
        }

        /// <summary>
        /// Имя
        /// </summary>
        public string Name
        {
            get; set;
        }

        /// <summary>
        /// Тип
        /// </summary>
        public string Type
        {
            get; set;
        }

        /// <summary>
        /// Номер подписи
        /// </summary>
        public string SignNumber
        {
            get; set;
        }

        /// <summary>
        /// Имя подписи
        /// </summary>
        public string SignName
        {
            get; set;
        }

        /// <summary>
        /// Документ (ссылка на документ на сервере шин)
        /// </summary>
        public string Document
        {
            // This is a separate field from Link and holds the document reference on the bus
            // server.
            get; set;
        }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description
        {
            get; set;
        }
        /// <summary>
        /// Статус документа, в рамках обработки запроса
        /// </summary>
        public ComeDocStatus Status { get; set; }
    }
}
