using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state a settings (or monitor) screen opens with: the operation that opened it.
    /// </summary>
    public class SvodOptionsViewState : IViewState
    {
        public SvodOptionsViewState(string operationCode)
        {
            OperationCode = operationCode;
        }

        public string OperationCode { get; }
    }
}
