/*
 * Declares what a whole-report screen must implement. It raises events for loading tables, files,
 * users, route signs and report info, and for result calculation, svod runs, copying, validation,
 * notes, user options and saving files. It shows the outcomes through After and
 * OnCalculateCompleted methods, and StartGroupOperations and EndGroupOperations form a pair. An
 * implementing class must also provide the members of IBaseSvodView, IDataActualizationView and
 * ISelectedView.
 */
using System;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// View of the report screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportView : IBaseSvodView, IDataActualizationView, ISelectedView
    {
        /// <summary>
        /// CalculateResults and CalculateTableResults carry separate argument types, and each has
        /// its own parameterless After method.
        /// </summary>
        event ViewEventHandler<IReportView, CalculateResultsEventArgs> CalculateResults;
        event ViewEventHandler<IReportView, CalculateTableResultsEventArgs> CalculateTableResults;
        event ViewEventHandler<IReportView, CopyReportDataEventArgs> Copy;
        event ViewEventHandler<IReportView, ObjectGroupOperationEventArgs> GroupOperation;
        event ViewEventHandler<IReportView, EventArgs> LastSvod;
        event ViewEventHandler<IReportView, EventArgs> LoadAllTables;
        event ViewEventHandler<IReportView, LoadFileEventArgs> LoadFile;
        event ViewEventHandler<IReportView, LoadReportInfoEventArgs> LoadReportInfo;
        event ViewEventHandler<IReportView, EventArgs> LoadReportUsers;
        event ViewEventHandler<IReportView, EventArgs> LoadRouteSignList;
        event ViewEventHandler<IReportView, EventArgs> LoadSavedFormFiles;
        event ViewEventHandler<IReportView, EventArgs> LoadTaskUsers;
        event ViewEventHandler<IReportView, OpenReportTableEventArgs> OpenReportTable;
        event ViewEventHandler<IReportView, EventArgs> ReadOnlyChanged;
        event ViewEventHandler<IReportView, EventArgs> ReportAnalyze;
        /// <summary>
        /// ReportSvodCalc and Svod share SimplySvodEventArgs, so one handler signature fits both.
        /// </summary>
        event ViewEventHandler<IReportView, SimplySvodEventArgs> ReportSvodCalc;
        event ViewEventHandler<IReportView, AnalyseReportTableEventArgs> ReportTableAnalyze;
        event ViewEventHandler<IReportView, SaveFileEventArgs> SaveFile;
        event ViewEventHandler<IReportView, EventArgs> SaveFileListChanges;
        event ViewEventHandler<IReportView, SaveNoteEventArgs> SaveNote;
        event ViewEventHandler<IReportView, SetUserOptionsEventArgs> SetUserOptions;
        event ViewEventHandler<IReportView, EventArgs> ShowEAISProtocol;
        event ViewEventHandler<IReportView, SimplySvodEventArgs> Svod;
        event ViewEventHandler<IReportView, EventArgs> TuneNewReport;
        event ViewEventHandler<IReportView, ReportValidateEventArgs> ValidateSavedForm;

        /// <summary>
        /// All three properties are read-only, and ReportViewState is typed as object, so a reader
        /// must cast it.
        /// </summary>
        bool CloseOnSave { get; }
        bool HasChanges { get; }
        object ReportViewState { get; }

        void AfterCalculateResults();
        void AfterCalculateTableResults();
        void AfterCheckInsideKS(string html);
        void AfterCheckTableInsideKS(string html);
        /// <summary>
        /// AfterValidateSavedForm takes both the validation result and the ReportValidateSettings,
        /// the same settings type that ReportValidateEventArgs carries for ValidateSavedForm.
        /// </summary>
        void AfterValidateSavedForm(Allabex.Svod.Utils.Validation.SavedFormValidateResult result, Allabex.Svod.Utils.Structures.Report.SavedForm.ReportValidateSettings settings);
        /// <summary>
        /// AfterLoadAllTables receives a file name and returns object.
        /// </summary>
        object AfterLoadAllTables(string fileName);
        object AfterLoadReportUsers(bool value);
        void AfterLoadSavedFormFiles();
        void AfterLoadTaskUsers(object reportUsers);
        void EndGroupOperations();
        /// <summary>
        /// OnCalculateCompleted receives the SvodSaveResult and returns nothing.
        /// </summary>
        void OnCalculateCompleted(SvodSaveResult saveResult);
        object OnNoteSaved();
        /// <summary>
        /// Here the protocol is passed as object, while the text is a string.
        /// </summary>
        void ShowHtmlProtocol(object protocol, string text, bool value);
        void StartGroupOperations();
    }
}
