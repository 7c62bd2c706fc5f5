using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Events;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// The settings screen: global, user and visual settings, mail settings and the event journal settings.
    /// </summary>
    public interface ISvodOptionsView : IBaseSvodView, IActivateSaveButton
    {
        event ViewEventHandler<ISvodOptionsView, LoadUserOptionsEventArgs> LoadUserOptions;

        event ViewEventHandler<ISvodOptionsView, MailTestConnectionEventArgs> MailTestConnection;

        event ViewEventHandler<ISvodOptionsView, ViewEventArgs> LoadSystemJournalSettings;

        event ViewEventHandler<ISvodOptionsView, ClearUserOptionsEventArgs> ClearUserOptions;

        /// <summary>The place the event journal editor is shown in.</summary>
        IHostContainer SystemJournalEditorContainer { get; }

        /// <summary>Set on saving: the auto-update settings changed and must be read again.</summary>
        bool ReloadUpdateSettings { get; set; }

        /// <summary>The settings of the user <paramref name="userLink"/> are loaded.</summary>
        void AfterLoadUserOptions(int userLink);

        void MailTestConnectionShowResult(string message);

        void AfterLoadSystemJournalSettings();

        /// <summary>Takes back the text edited in the HTML editor.</summary>
        void Update(HTMLMessageViewState state);
    }
}
