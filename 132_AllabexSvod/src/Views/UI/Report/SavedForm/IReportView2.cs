/*
 * Declares what a report screen must implement. Besides its loading, calculation, svod, copy,
 * validation and file events, it raises CheckInsideKS for the whole report and CheckTableInsideKS
 * for one table. It inherits IBaseSvodView, IDataActualizationView, IShowProtocol,
 * IActivateSaveButton and ICheckSumsCalculationShowProtocol, so an implementing class must provide
 * their members too. Compared with IReportView, it has no CloseOnSave, does not inherit
 * ISelectedView, and passes no settings to AfterValidateSavedForm. It adds autofill,
 * consolidation, ReportCopied and EAIS export protocol methods.
 */
using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// View of the report 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportView2 : IBaseSvodView, IDataActualizationView, IShowProtocol, IActivateSaveButton, ICheckSumsCalculationShowProtocol
    {
        event ViewEventHandler<IReportView2, CalculateResultsEventArgs> CalculateResults;
        event ViewEventHandler<IReportView2, CalculateTableResultsEventArgs> CalculateTableResults;
        /// <summary>
        /// CheckInsideKS carries no data of its own, while CheckTableInsideKS carries
        /// CheckSumsTableProtocolEventArgs. The view takes HTML strings in AfterCheckInsideKS and
        /// AfterCheckTableInsideKS.
        /// </summary>
        event ViewEventHandler<IReportView2, ViewEventArgs> CheckInsideKS;
        event ViewEventHandler<IReportView2, CheckSumsTableProtocolEventArgs> CheckTableInsideKS;

        /// <summary>The user asks to renew the lock of the report he works on.</summary>
        event ViewEventHandler<IReportView2, ViewEventArgs> UpdateReportLock;
        event ViewEventHandler<IReportView2, CopyReportDataEventArgs> Copy;
        event ViewEventHandler<IReportView2, ObjectGroupOperationEventArgs> GroupOperation;
        /// <summary>
        /// Every event here uses ViewEventArgs or a specific argument type; none uses plain
        /// EventArgs.
        /// </summary>
        event ViewEventHandler<IReportView2, ViewEventArgs> LastSvod;
        event ViewEventHandler<IReportView2, ViewEventArgs> LoadAllTables;
        event ViewEventHandler<IReportView2, LoadFileEventArgs> LoadFile;
        event ViewEventHandler<IReportView2, LoadReportInfoEventArgs> LoadReportInfo;
        event ViewEventHandler<IReportView2, ViewEventArgs> LoadReportUsers;
        event ViewEventHandler<IReportView2, ViewEventArgs> LoadRouteSignList;
        event ViewEventHandler<IReportView2, ViewEventArgs> LoadSavedFormFiles;
        event ViewEventHandler<IReportView2, ViewEventArgs> LoadTaskUsers;
        event ViewEventHandler<IReportView2, OpenReportTableEventArgs> OpenReportTable;
        event ViewEventHandler<IReportView2, ViewEventArgs> ReadOnlyChanged;
        event ViewEventHandler<IReportView2, ViewEventArgs> ReportAnalyze;
        /// <summary>
        /// ReportSvodCalc and Svod share SimplySvodEventArgs, so a single handler signature fits
        /// both.
        /// </summary>
        event ViewEventHandler<IReportView2, SimplySvodEventArgs> ReportSvodCalc;
        event ViewEventHandler<IReportView2, AnalyseReportTableEventArgs> ReportTableAnalyze;
        event ViewEventHandler<IReportView2, SaveFileEventArgs> SaveFile;
        event ViewEventHandler<IReportView2, ViewEventArgs> SaveFileListChanges;
        event ViewEventHandler<IReportView2, SaveNoteEventArgs> SaveNote;
        event ViewEventHandler<IReportView2, SetUserOptionsEventArgs> SetUserOptions;
        event ViewEventHandler<IReportView2, ViewEventArgs> ShowEAISProtocol;
        event ViewEventHandler<IReportView2, SimplySvodEventArgs> Svod;
        event ViewEventHandler<IReportView2, ViewEventArgs> TuneNewReport;
        event ViewEventHandler<IReportView2, ReportValidateEventArgs> ValidateSavedForm;

        /// <summary>
        /// Both properties are read-only, and ReportViewState is typed as object.
        /// </summary>
        bool HasChanges { get; }
        object ReportViewState { get; }

        void AfterAutoFill();
        void AfterCalculateResults();
        void AfterCalculateTableResults();
        void AfterCheckInsideKS(string html);
        void AfterCheckTableInsideKS(string html);
        /// <summary>
        /// AfterValidateSavedForm takes only the validation result; the settings carried by
        /// ReportValidateEventArgs are not passed back here.
        /// </summary>
        void AfterValidateSavedForm(Allabex.Svod.Utils.Validation.SavedFormValidateResult result);
        void AfterConsolidation();
        object AfterLoadReportUsers(bool value);
        void AfterLoadSavedFormFiles();
        void AfterLoadTaskUsers(object reportUsers);
        void EndGroupOperations();
        /// <summary>
        /// OnCalculateCompleted returns object, unlike the void OnCalculateCompleted of
        /// IReportView.
        /// </summary>
        object OnCalculateCompleted(SvodSaveResult saveResultnewSvodSaveResult);
        object OnNoteSaved();
        void ReportCopied();
        /// <summary>
        /// The export protocol arrives as a DataTable, whereas AfterCheckInsideKS and
        /// AfterCheckTableInsideKS take HTML strings.
        /// </summary>
        void ShowExportToEAISProtocol(DataTable dt);
        void StartGroupOperations();
    }
}
