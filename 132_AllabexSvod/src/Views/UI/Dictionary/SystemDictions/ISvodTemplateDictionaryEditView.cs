using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Report.ReportCalculations;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the svod template dictionary edit screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodTemplateDictionaryEditView : IBaseSvodView, ISelectedView
    {
        event ViewEventHandler<ISvodTemplateDictionaryEditView, SelectAttributeDictionEventArgs> SelectAttributeDiction;

        void OnFormPrepared();
    }
}
