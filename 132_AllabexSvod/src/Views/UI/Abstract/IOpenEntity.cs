using Allabex.Core.Views.Events;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// A view on which the user can open an object it shows a link to (a saved form by its link...).
    /// </summary>
    public interface IOpenEntity
    {
        event ViewEventHandler<IOpenEntity, OpenEntityEventArgs> OpenEntity;
    }
}
