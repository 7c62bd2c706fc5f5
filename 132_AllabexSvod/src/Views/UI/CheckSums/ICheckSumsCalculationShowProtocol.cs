using System.Data;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// A view that shows the protocol of the calculation of the check sums (the rows the autofill gave).
    /// </summary>
    public interface ICheckSumsCalculationShowProtocol
    {
        void ShowCheckSumsCalculationProtocol(DataTable autoFillResult);
    }
}
