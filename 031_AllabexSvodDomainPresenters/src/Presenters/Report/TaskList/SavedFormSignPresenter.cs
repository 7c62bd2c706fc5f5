using System;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    /// <summary>
    /// The screen of the signing of the reports chosen in the list (opened with a SavedFormsDictionaryIdentifier).
    /// </summary>
    public class SavedFormSignPresenter : SimplePresenter
    {
        public SavedFormSignPresenter()
        {
            throw new NotSupportedException("The screen of the signing of reports is shown in no part");
        }
    }
}
