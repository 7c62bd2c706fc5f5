using System;
using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;

namespace Allabex.DWH2.Dynamic.Core.Evaluation.Args
{
    /// <summary>
    /// A system argument (calculation date, current user...): its key names the value the host supplies.
    /// Two system arguments with the same key are the same argument.
    /// </summary>
    [Serializable]
    public class SystemEvalArgument : IEvalArgument
    {
        public SystemEvalArgument(string key, AttributeDataType type)
        {
            Key = key;
            Type = type;
        }

        public string Key { get; }

        public string Caption => Key;

        public AttributeDataType Type { get; }

        public override bool Equals(object obj)
        {
            return obj is SystemEvalArgument other && other.Key == Key;
        }

        public override int GetHashCode()
        {
            return Key?.GetHashCode() ?? 0;
        }
    }
}
