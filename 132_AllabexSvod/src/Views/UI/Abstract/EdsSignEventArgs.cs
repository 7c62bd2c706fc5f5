using Allabex.Svod.Utils.Structures.EDS;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// The data has been signed in the signing dialog of this context.
    /// </summary>
    public class EdsSignEventArgs : EventArgs
    {
        public EdsSignEventArgs(EdsSignContext signContext)
        {
            SignContext = signContext;
        }

        public EdsSignContext SignContext { get; }
    }
}
