using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A list of server functions a control or a macro calls, in the order they run.
    /// </summary>
    [Serializable]
    public class Functions
    {
        public FunctionsFunction[] Items { get; set; }
    }
}
