using System;
using Allabex.Core.Views;
using Allabex.Core.Views.Objects;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// Prints a list page by page to a file and opens the file in the viewer (the task Svod.PrintBigList). The printing
    /// goes through the report manager, which no part holds, so it refuses.
    /// </summary>
    public class PrintPresenter : IDisposable
    {
        /// <summary>
        /// Prints the list of <paramref name="outcomeInfo"/> (its view and outcome) under <paramref name="caption"/> for the
        /// entity <paramref name="entityId"/>, its rows read through <paramref name="excelInterface"/>.
        /// </summary>
        public void PrintList(BaseViewableOutcomeInfo outcomeInfo, string caption, string header, string footer, string filter,
            string entityId, IConvertibleToExcel excelInterface)
        {
            throw new NotSupportedException("The print of a list page by page goes through the report manager, which is in no part.");
        }

        public void Dispose()
        {
        }
    }
}
