using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request of the rights of a user to the buttons of an object's toolbar.
    /// </summary>
    public class ToolbarAccessRequestDto
    {
        public ToolbarAccessIdentifier identifier { get; set; }
    }
}
