using Allabex.Core.DomainObjects.Desktop;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// A desktop the page saves.
    /// </summary>
    public class DesktopGroupSaveChangesRequestDto
    {
        public DesktopChanges changes { get; set; }
    }
}
