/*
 * Lists the relations to delete as a serializable dictionary mapping each int key to a list of int
 * links.
 */
using System.Collections.Generic;

using Allabex.Utilities.Serialization;

namespace Allabex.WebNext.FileArchive.Dto
{
    public class DeleteRelationRequestDto
    {
        /// <summary>
        /// Список удаляемых связей
        /// </summary>
        public SerializableDictionary<int, List<int>> relationDictionary;
    }
}
