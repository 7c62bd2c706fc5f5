using Allabex.Core.DomainObjects.Settings;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Sets up a settings property for its editor (editor, converter) by its data type; each host
    /// registers its own.
    /// </summary>
    public interface IPropertiesHandler
    {
        void Handle(ObjProperty property);
    }
}
