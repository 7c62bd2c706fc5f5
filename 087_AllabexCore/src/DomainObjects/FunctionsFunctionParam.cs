using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A parameter of a function call: its name, its type and its value as text, or a value of any kind
    /// (ObjectValue) handed over as it is.
    /// </summary>
    [Serializable]
    public class FunctionsFunctionParam
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string Value { get; set; }

        public object ObjectValue { get; set; }
    }
}
