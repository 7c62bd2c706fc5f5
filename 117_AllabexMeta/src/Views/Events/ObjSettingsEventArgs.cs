using Allabex.Core.Views.Events;

namespace Allabex.Meta.Views.Events
{
    /// <summary>
    /// Something is to be done with a setting of the settings of objects.
    /// </summary>
    public class ObjSettingsEventArgs : ViewEventArgs
    {
    }
}
