using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// View of the conversion of the data of the message queue (register of documents).
    /// </summary>
    public interface IMQView : IBaseSvodView
    {
    }
}
