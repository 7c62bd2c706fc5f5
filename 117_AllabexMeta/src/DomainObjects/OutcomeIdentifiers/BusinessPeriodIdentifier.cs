using System;
using Allabex.Core.Identifiers;

namespace Allabex.Meta.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The working business period; <see cref="IsMainMenu"/> when it is shown on the main menu.
    /// </summary>
    [Serializable]
    public class BusinessPeriodIdentifier : IOutcomeIdentifier
    {
        public BusinessPeriodIdentifier(bool isMainMenu)
        {
            IsMainMenu = isMainMenu;
        }

        public bool IsMainMenu { get; private set; }
    }
}
