using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifies the main menu of an application (its code, e.g. "smart").
    /// </summary>
    [Serializable]
    public class MainMenuIdentifier : IOutcomeIdentifier
    {
        public MainMenuIdentifier(string menuCode)
        {
            MenuCode = menuCode;
        }

        public string MenuCode { get; set; }
    }
}
