using System.Collections.Generic;
using System.Threading;
using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// View of the base dictionary screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBaseDictionaryView : IListWithLocalDbView, IBaseSvodView, IBaseDictionaryViewInheritable, IShowProtocol
    {
        /// <summary>A record is to be edited (the desktop lists; the async ones raise <see cref="EditRecordAsync"/>).</summary>
        event ViewEventHandler<IBaseDictionaryView, EditBaseDictionaryEntityArgs> EditRecord;

        /// <summary>An operation on the records checked is to run (the desktop lists; the async ones raise <see cref="BackgroundOperationAsync"/>).</summary>
        event ViewEventHandler<IBaseDictionaryView, ObjectGroupOperationEventArgs> BackgroundOperation;

        event AsyncViewEventHandler<IBaseDictionaryView, EditBaseDictionaryEntityArgs> EditRecordAsync;

        event AsyncViewEventHandler<IBaseDictionaryView, ObjectGroupOperationEventArgs> BackgroundOperationAsync;

        /// <summary>Draws the stage of opening the list of the model.</summary>
        void ProgressDraw(object model, ProgressState state);

        /// <summary>Redraws the records read anew from the server.</summary>
        void UpdateListFromServer<T>(List<T> objectsForUpdate);

        void AddMessage(string message);

        void ShowSuccessMessage(string message);

        System.Threading.Tasks.Task AfterBackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token);
    }
}
