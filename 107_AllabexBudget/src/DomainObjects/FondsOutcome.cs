using System;
using Allabex.Core.Data;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// The funds a user can choose from: none (<see cref="IsEmpty"/>), or some, with the fund chosen now
    /// (null when none is chosen).
    /// </summary>
    [Serializable]
    public class FondsOutcome : IOutcome
    {
        public bool IsEmpty { get; set; }

        public int? Link { get; set; }
    }
}
