using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A call of a function (a task by its name) with its parameters.
    /// </summary>
    [Serializable]
    public class FunctionsFunction
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string Value { get; set; }

        public FunctionsFunctionParam[] Param { get; set; }
    }
}
