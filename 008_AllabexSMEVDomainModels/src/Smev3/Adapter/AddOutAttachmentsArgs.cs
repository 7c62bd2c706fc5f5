using System.Collections.Generic;
using Allabex.Core.DomainObjects;
using Allabex.SMEV.Utils;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter
{
    /// <summary>
    /// Аргументы запроса добавления сведений по исходящему СМЭВ сообщению
    /// </summary>
    public class AddOutAttachmentsArgs : Smev3AdapterBaseArgs
    {
        /// <summary>
        /// Ссылка на исх. сообщение
        /// </summary>
        public int LinkOut { get; set; }

        /// <summary>
        /// Файлы
        /// </summary>
        public List<string> Files { get; set; }
    }

    /// <summary>
    /// Результат запроса добавления сведений по исходящему
    /// СМЭВ сообщению
    /// </summary>
    public class AddOutAttachmentsResult
    {
        /// <summary>
        /// Результат
        /// </summary>
        public HtmlResult HtmlResult { get; set; }
    }
}
