/*
 * Declares the contract of the options screen: six events the view raises and the methods called
 * back on it. It also inherits IBaseSvodView, ISelectedView and IActivateSaveButton, so any
 * implementation has to meet those three contracts as well.
 */
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Options
{
    /// <summary>
    /// View of the svod options 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodOptionsView2 : IBaseSvodView, ISelectedView, Allabex.Svod.Views.UI.Abstract.IActivateSaveButton
    {
        /// <summary>
        /// Uses ObjectGroupOperationEventArgs, the same args type as the GroupOperation event of
        /// IFinControlImportView.
        /// </summary>
        event ViewEventHandler<ISvodOptionsView2, ObjectGroupOperationEventArgs> ClearUserOptions;
        /// <summary>
        /// The args carry only one OptionCode string; AfterLoadMetaOption takes a
        /// PropertiesStructure.
        /// </summary>
        event ViewEventHandler<ISvodOptionsView2, LoadMetaOptionEventArgs> LoadMetaOption;
        event ViewEventHandler<ISvodOptionsView2, ViewEventArgs> LoadSystemJournalEditor;
        event ViewEventHandler<ISvodOptionsView2, ViewEventArgs> LoadSystemJournalSettings;
        event ViewEventHandler<ISvodOptionsView2, LoadUserOptionsEventArgs> LoadUserOptions;
        event ViewEventHandler<ISvodOptionsView2, MailTestConnectionEventArgs> MailTestConnection;

        /// <summary>
        /// Exposed only as object, with a getter and no setter.
        /// </summary>
        object SystemJournalEditorContainer { get; }

        void AfterLoadMetaOption(PropertiesStructure metaOptions);
        void AfterLoadSystemJournalSettings();
        void AfterLoadUserOptions(int userLink);
        /// <summary>
        /// Takes a format string and returns object.
        /// </summary>
        object MailTestConnectionShowResult(string format);
    }
}
