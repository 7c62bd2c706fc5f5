using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.SvodArm
{
    /// <summary>
    /// A setting of the head's workplace ("Руководитель" mode): its link (a new one: negative).
    /// </summary>
    public class SvodArmSettingsIdentifier : IOutcomeIdentifier
    {
        public int ArmLink { get; set; }
    }
}
