using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Settings;

namespace Allabex.Revizor.WebLight_core.Services
{
    /// <summary>
    /// Settings properties in the web client: the page picks the editor of a property by its data
    /// type itself, so the host sets no desktop editor or converter on it.
    /// </summary>
    public class RevizorWebPropertiesHandler : IPropertiesHandler
    {
        public void Handle(ObjProperty property)
        {
        }
    }
}
