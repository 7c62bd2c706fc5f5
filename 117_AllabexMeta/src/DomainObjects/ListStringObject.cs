using System;
using System.Collections.Generic;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// A list of strings handed back by a command (e.g. the links of the e-mails to send).
    /// </summary>
    [Serializable]
    public class ListStringObject
    {
        public List<string> StrList { get; set; } = new List<string>();
    }
}
