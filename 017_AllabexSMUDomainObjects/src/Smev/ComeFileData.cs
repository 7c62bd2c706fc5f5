using System;
using System.Collections.Generic;

namespace Allabex.SMU.DomainObjects.Smev
{
    /// <summary>
    /// Содержит информацию о вложенном файле
    /// </summary>
    [Serializable]
    public class ComeFileData
    {        
        /// <summary>
        /// ID вложенного документа
        /// </summary>
        public int Link { get; set; }

        /// <summary>
        /// ID Входного сообщения
        /// </summary>
        public int LinkCome { get; set; }
        /// <summary>
        /// Дата 
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Код типа документа
        /// </summary>
        public string TypeCode { get; set; }

        /// <summary>
        /// Кол-во изображений
        /// </summary>
        public int Images { get; set; }
        
        /// <summary>
        /// Список изображений, прикрепленных к вложенному файлу
        /// </summary>
        public List<ImageData> ImagesData { get; set; }

    }
}
