using System.Collections.Generic;

namespace Allabex.WebNext.FileArchive.Dto
{
    /// <summary>
    /// Request to link each related card to each parent folder, with both given by card link
    /// numbers.
    /// </summary>
    public class AddRelationRequestDto
    {
        /// <summary>
        /// Ссылки фолдеров-родителей
        /// </summary>
        public List<int> parentEcardLinks;
        /// <summary>
        /// Ссылки связываемых объектов
        /// </summary>
        public List<int> relatedEcardLinks;
    }
}
