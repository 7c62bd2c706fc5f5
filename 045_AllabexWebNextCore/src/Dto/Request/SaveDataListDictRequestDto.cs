using System.Collections.Generic;
using Allabex.Core.Collections;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Rows to be saved, each a dictionary of its columns, with the parameters of the calling document.
    /// </summary>
    public class SaveDataListDictRequestDto
    {
        public List<Dictionary<string, object>> data { get; set; }

        public SerializableStringDictionary objectParameters { get; set; }
    }
}
