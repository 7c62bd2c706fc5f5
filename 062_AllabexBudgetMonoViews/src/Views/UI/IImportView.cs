using System;
using System.Collections.Generic;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Events.EOD;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// Import of electronic documents from files: the files are chosen, the import runs with its
    /// progress in the view's host container and ends with its log.
    /// </summary>
    public interface IImportView : IBaseView
    {
        event ViewEventHandler<IImportView, StartImportEventArgs> ImportStart;
        event ViewEventHandler<IImportView, EventArgs> ContinueImport;
        event ViewEventHandler<IImportView, EventArgs> CheckImportStatus;
        event ViewEventHandler<IImportView, EventArgs> BreakImport;
        event ViewEventHandler<IImportView, EventArgs> SettingImport;
        event ViewEventHandler<IImportView, EventArgs> SysInfoLastImport;
        event ViewEventHandler<IImportView, EventLogEodEventArgs> SysInfoImport;

        List<string> FileNames { get; set; }
        bool ShowList { get; set; }
        bool AllowSelectFiles { get; set; }
        string FileFilter { get; set; }
        string Title { get; set; }
        string DefaultPath { get; set; }
        string HtmlText { get; set; }

        /// <summary>The container the import's progress is shown in (emptied first).</summary>
        IHostContainer HContainer { get; set; }

        /// <summary>Runs a task (or plug-in) "name@assembly" on the main thread.</summary>
        object CallPluginMainThread(string name, Dictionary<string, object> args);

        void ShowHtmlLog(string log);
        void ShowTabPage(string tabName);
        void SetStatus(string text, int progress);
        void SetStatusStartImport();
        void SetStatusFinishImport();
        void FogImportView();
        void UnFogImportView();
        void StartTimer();
        void UltraButtonNextEnabled(bool value);
    }
}
