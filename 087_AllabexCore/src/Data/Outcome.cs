using System;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Base of plain outcomes that carry their own members.
    /// </summary>
    [Serializable]
    public class Outcome : IOutcome
    {
    }
}
