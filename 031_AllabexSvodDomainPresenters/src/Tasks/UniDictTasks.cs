/*
 * Exposes task entry points, each marked with a Task attribute, that open, select from, export,
 * synchronize and show the usage of universal dictionaries, system dictionaries and simple
 * entities. Most methods build an identifier describing what to show and a frame context (an MDI
 * tab or a modal frame), pass both to DomainProvider.ResolvePresenter, and then start the
 * presenter with BeginOpen or BeginProgressiveOpen. The two dictionary-opening tasks and the sync
 * task run their work through a background handler. A local variable captured by the lambdas is
 * filled by the background delegate and read by the completion callback to decide what to show.
 * Selection tasks read key/value parameters from a SvodTaskDescription and raise OnValuesSelecting
 * on the calling dictionary presenter; the class keeps no state between calls.
 */
using Allabex.ApplicationUpdateEx.DomainModels;
using Allabex.ApplicationUpdateEx.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.EOD.Models;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Utilities;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainObjects.SelectContexts;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Dictionary.UniDict;
using Allabex.Svod.Views.UI.EOD;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public static class UniDictTasks
    {
        /// <summary>
        /// Opens a universal dictionary in view mode in a new MDI tab whose caption is the
        /// dictionary's short name. The name is resolved on a background handler before the
        /// presenter is created.
        /// </summary>
        [Task("Svod.OpenUniDict")]
        public static void OpenUniDict(DataSource dataSource, int link_diction, string name_short = null)
        {
            // Captured by both lambdas: the background delegate writes it and OnCompleted reads
            // it, so the tab is opened only after the name is known.
            string dictionName = null;            
            var bgh = BghBuilder.
                FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        // A caller-supplied name skips the database lookup; the background command
                        // still runs, but it only copies the argument.
                        if (string.IsNullOrEmpty(name_short))
                        {
                            // Reads the dictionary description for link_diction through a
                            // non-cached load context and takes the first row of the result;
                            // NAME_SHORT from that row becomes the tab caption.
                            var dictionDescr = Allabex.Svod.DomainModels.Abstract.LoadDataModel2.GetUniDictDescription(bgHandler, link_diction, new Allabex.Svod.DomainModels.Abstract.LoadDataContext2(dataSource, false)).Rows[0];
                            if (dictionDescr != null)
                                dictionName = dictionDescr["NAME_SHORT"].ToString();                            
                        }
                        else
                            dictionName = name_short;
                        // The background delegate reports success through its return value; result
                        // stays null because nothing downstream reads it.
                        return true;
                    }, new object[] { Guid.NewGuid() }
                            ).BGHandlerType(BGHandlerTypes.Parallel).OnCompleted((s, e) =>
                            {
                                // An empty or null name means nothing is opened. This happens when
                                // name_short was empty and the looked-up row had no usable
                                // NAME_SHORT.
                                if (!string.IsNullOrEmpty(dictionName))
                                {
                                    // View mode here is what separates this task from
                                    // OpenUniDictLight, which opens an edit presenter instead.
                                    var ident = new UniDictItemIdentifier()
                                    {
                                        Link = link_diction,
                                        Mode = UniDictIdentifierOpenMode.View
                                    };

                                    var context = new Allabex.Core.Views.Abstract.ViewContext.FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.MDITab)
                                    {
                                        FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                                        {
                                            Text = dictionName
                                        }
                                    };

                                    // Creates the item presenter from the data source, identifier
                                    // and tab context, then starts its normal open on the UI side
                                    // of the completed handler.
                                    DomainProvider.ResolvePresenter<UniDictItemPresenter>(dataSource, ident, context).BeginOpen();
                                }
                            }).
                            OnFailed((s, e) =>
                            {
                                // Any exception from the lookup is saved and shown with a fixed
                                // caption rather than the exception's own message.
                                Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при открытии справочника", e);
                            }).
                            Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));
            // The handler is built with a fresh GUID key, so repeated calls never share a key. It
            // executes only if the builder reports it ready; otherwise the call does nothing.
            if (bgh.IsReady)
                bgh.ExecuteOperation("Открытие справочника");

        }

        /// <summary>
        /// Variant of OpenUniDict that always looks up the short name and opens an editable
        /// dictionary presenter progressively instead of the view-mode item presenter.
        /// </summary>
        [Task("Svod.OpenUniDictLight")]
        public static void OpenUniDictLight(DataSource dataSource, int link_diction)
        {
            // Shared between the background delegate and OnCompleted in the same way as in
            // OpenUniDict.
            string dictionName = null;
            var bgh = BghBuilder.
                FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;

                        // No caller-supplied name is accepted, so the description row is always
                        // fetched and its NAME_SHORT becomes the tab caption.
                        var dictionDescr = Allabex.Svod.DomainModels.Abstract.LoadDataModel2.GetUniDictDescription(bgHandler, link_diction, new Allabex.Svod.DomainModels.Abstract.LoadDataContext2(dataSource, false)).Rows[0];
                        if (dictionDescr != null)
                            dictionName = dictionDescr["NAME_SHORT"].ToString();
                        

                        // Returning true marks the background step as done; failures reach
                        // OnFailed only through exceptions.
                        return true;
                    }, new object[] { Guid.NewGuid() }
                            ).BGHandlerType(BGHandlerTypes.Parallel).OnCompleted((s, e) =>
                            {
                                // The presenter is opened only when a non-empty name was found.
                                if (!string.IsNullOrEmpty(dictionName))
                                {
                                    // The edit identifier carries only the dictionary link; the
                                    // open mode is implied by the presenter type.
                                    var ident = new UniDictEditIdentifier() { DictionLink = link_diction };

                                    var context = new Allabex.Core.Views.Abstract.ViewContext.FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.MDITab)
                                    {
                                        FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                                        {
                                            Text = dictionName
                                        }
                                    };

                                    // BeginProgressiveOpen is used here, unlike BeginOpen in
                                    // OpenUniDict.
                                    DomainProvider.ResolvePresenter<UniDictEditPresenter<UniDictEditModel>>(dataSource, ident, context).BeginProgressiveOpen();
                                }
                            }).
                            OnFailed((s, e) =>
                            {
                                // Shows the exception's own message as the caption, whereas
                                // OpenUniDict uses a fixed text.
                                Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
                            }).
                            Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));
            // Runs the handler only when the builder marks it ready, under the same operation
            // caption as OpenUniDict.
            if (bgh.IsReady)
                bgh.ExecuteOperation("Открытие справочника");

        }

        /// <summary>
        /// Opens a modal selection window over a universal dictionary for a dictionary presenter.
        /// Parameters come mainly from the task description; the method arguments add the
        /// budget/organization fallbacks, a base filter, timestamps and a visual schema override.
        /// </summary>
        [Task("Svod.SelectDataFromUniDict")]
        public static void SelectDataFromUniDict(ISimplePresenter presenter, SvodTaskDescription tasks, int? link_budget = null, int? link_organization = null, 
                                                  List<string> filter = null, string base_time_stamp = null,
                                                  string delta_time_stamp = null, string entity_time_stamp = null,
                                                  SerializableDictionary<string, string> visual_schema=null)
        {
            // Any presenter that is not an IBaseDictionaryPresenter is ignored silently, because
            // OnValuesSelecting is only reachable through that interface.
            if (presenter as IBaseDictionaryPresenter != null)
            {
                // Values filled from the task's key/value parameters. The two link_*_param locals
                // are kept apart from the method arguments so the task values can take priority
                // later.
                int? link_diction = null;
                DateTime? date = null;
                bool multiSelect = false;
                string title = string.Empty;
                int? link_budget_param = null;
                int? link_organization_param = null;


                // Keys are lowercased before matching, so "Link_Diction" and "link_diction" are
                // treated the same. Unknown keys are skipped, and a later duplicate key overwrites
                // an earlier one.
                foreach (var p in tasks.GetParams())
                {
                    switch (p.Key.ToLower())
                    {
                        case "link_diction":
                            // Convert.ToInt32 throws on non-numeric text, so a malformed value
                            // aborts the task with an exception.
                            link_diction = Convert.ToInt32(p.Value);
                            break;
                        case "date":
                            // Parsed with Convert.ToDateTime under the current culture, unlike the
                            // timestamp arguments below, which use the invariant culture.
                            date = Convert.ToDateTime(p.Value);
                            break;
                        case "multiselect":
                            // Convert.ToBoolean accepts "True"/"False" in any letter case and
                            // throws on other text such as "1".
                            multiSelect = Convert.ToBoolean(p.Value);
                            break;
                        case "title":
                            // Used both as the identifier's title and as the modal frame caption.
                            title = p.Value;
                            break;
                        case "link_budget":
                            // A task value here overrides the link_budget argument. For example,
                            // task value "15" with argument 7 gives BudgetLink 15; with neither
                            // set, BudgetLink is 0.
                            link_budget_param = Convert.ToInt32(p.Value);
                            break;
                        case "link_organization":
                            // Same precedence as the budget: task parameter, then method argument,
                            // then 0.
                            link_organization_param = Convert.ToInt32(p.Value);
                            break;
                    }
                }

                // Selection starts only when both the dictionary link and the date were supplied.
                // Without either one the call returns without any message. The filter list goes
                // through ToString(" and ") into BaseFilter. Empty timestamp strings become null,
                // and non-empty ones are parsed with the invariant culture. The current view is
                // passed as the blocking context behind a modal frame titled with the task's
                // title.
                if (link_diction.HasValue && date.HasValue)
                {                   
                    (presenter as IBaseDictionaryPresenter).OnValuesSelecting(
                                                                              new SelectingViewEventArgs.Builder("UNIDICT_SELECT", tasks)
                                                              .OutcomeIdentifier(new UniDictItemSelectIdentifier() 
                                                                                     { DictionLink = link_diction.Value,
                                                                                       Date = date.Value,
                                                                                       MultiSelect = multiSelect,
                                                                                       Title = title,
                                                                                       BudgetLink      = link_budget_param ?? link_budget ?? 0,
                                                                                       OrganizationLink = link_organization_param ?? link_organization ?? 0,
                                                                                       BaseFilter = filter != null ? filter.ToString(" and ") : string.Empty,
                                                                                       BaseTimeStamp = string.IsNullOrEmpty(base_time_stamp) ? (DateTime?)null : DateTime.Parse(base_time_stamp, System.Globalization.CultureInfo.InvariantCulture),
                                                                                       DeltaTimeStamp = string.IsNullOrEmpty(delta_time_stamp) ? (DateTime?)null : DateTime.Parse(delta_time_stamp, System.Globalization.CultureInfo.InvariantCulture),
                                                                                       EntityTimeStamp = entity_time_stamp,
                                                                                       OverrideVisualSchema=visual_schema
                                                                                     }).BlockingViewContext(presenter.ViewContext)
                                                            .MultiSelect(multiSelect)
                                                            .SelectingViewContext(new FrameContext(Core.Views.Abstract.Frame.FrameType.Modal)
                                                            {
                                                                FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                                                                {
                                                                    Text = title
                                                                }
                                                            }).Build());
                }
            } 
        }

        /// <summary>
        /// Opens a modal selection window over a system dictionary identified by the task's "code"
        /// parameter, for a calling dictionary presenter.
        /// </summary>
        [Task("Svod.SelectDataFromSystemDict")]
         public static void SelectDataFromSystemDict(ISimplePresenter presenter, SvodTaskDescription tasks, List<string> filter = null)
         {
             // As in SelectDataFromUniDict, only dictionary presenters can receive the selection
             // request.
             if (presenter as IBaseDictionaryPresenter != null)
             {
                 // Defaults used when the task omits a key: single select, empty title, empty code
                 // and no date.
                 var multiSelect = false;
                 string title = string.Empty; 
                 var code = string.Empty;
                 DateTime? date = null;

                 foreach (var p in tasks.GetParams())
                 {
                     // Keys are matched after lowercasing; unrecognized keys are ignored.
                     switch (p.Key.ToLower())
                     {
                         case "multiselect":
                             multiSelect = Convert.ToBoolean(p.Value);
                             break;
                         case "title":
                             title = p.Value;
                             break;
                         case "code":
                             // The code becomes the key of the selecting event, so it decides
                             // which system dictionary is shown.
                             code = p.Value;
                             break;
                         case "date":
                             // Current-culture conversion; a malformed date throws before any
                             // window opens.
                             date = Convert.ToDateTime(p.Value);
                             break;
                     }
                 }

                 // Without a code there is nothing to select from, so the call ends quietly.
                 // Otherwise the identifier carries only title and date. The tag passes the parent
                 // view's ID, set only when the current view context is a FrameContext and null
                 // otherwise, plus the filter list passed through ToString(" and ").
                 if (!string.IsNullOrEmpty(code))
                 {
                     (presenter as IBaseDictionaryPresenter).OnValuesSelecting(
                                                                               new SelectingViewEventArgs.Builder(code, tasks)
                                                                                     .OutcomeIdentifier(new BaseDictionaryIdentifier()
                                                                                     {
                                                                                         Title = title,
                                                                                         Date  = date
                                                                                     }).MultiSelect(multiSelect).BlockingViewContext(presenter.ViewContext)
                                                                                       .Tag(new BaseDictionaryViewStateTag()
                                                                                       {
                                                                                           ParentViewID = (presenter.ViewContext is FrameContext ? presenter.ViewContext.ID.ToString() : null),
                                                                                           PlainFilter = (filter != null ? filter.ToString(" and ") : string.Empty)
                                                                                       })
                                                                                       .SelectingViewContext(new FrameContext(Core.Views.Abstract.Frame.FrameType.Modal)
                                                                                       {
                                                                                           FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                                                                                           {
                                                                                               Text = title
                                                                                           }
                                                                                       }).Build());
                 }
             } 
         }

        /// <summary>
        /// Opens the universal dictionary export dialog modally for the given dictionary links.
        /// dictionRows optionally narrows the export to selected rows and may stay null.
        /// </summary>
        [Task("Svod.ExportUniDict")]
        public static void ExportUniDict(DataSource dataSource, List<int> dictionLinks, List<int> dictionRows = null) 
        {
            // Both lists are assigned as given; no empty check is made here.
            var expIdent = new UniDictExportIdentifier()
            {
                Links           = dictionLinks,
                SelectedRows    = dictionRows
            };

            // The modal frame has no caption set here, unlike the usage-display tasks below.
            var context = new Allabex.Core.Views.Abstract.ViewContext.FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal);

            // The export presenter is resolved with the identifier and modal context and opened at
            // once.
            DomainProvider.ResolvePresenter<Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict.UniDictExportPresenter>(dataSource, expIdent, context).BeginOpen();
        }

        [Task("Svod.OpenUniDictJournal")]
        public static void OpenUniDictJournal(DataSource dataSource, int link_diction, string name_short = null) 
        {
            
        }

        /// <summary>
        /// Shows, in a modal frame, the saved forms that use the given universal dictionary rows,
        /// through a generic dictionary presenter keyed by a fixed form code.
        /// </summary>
        [Task("Svod.ShowUniDictRowsUsing")]
        public static void ShowUniDictRowsUsing(DataSource dataSource, List<int> links)
        {
            // The links travel in ObjectLinks of the identifier, and the fixed string selects
            // which dictionary form the generic presenter shows.
            DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(dataSource, "UNIDICT_ROWS_SAVED_FORM_USAGE",
                new BaseDictionaryIdentifier() { ObjectLinks = links },
                new Allabex.Core.Views.Abstract.ViewContext.FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal)
                {
                    FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                    {
                        Text = "Отчеты",
                        Icon = ResourceProvider.LoadIconFromImage("document")
                    }
                }

                ).BeginOpen();
        }

        /// <summary>
        /// Shows, in a modal frame, the forms that use the given universal dictionaries.
        /// </summary>
        [Task("Svod.ShowUniDictsUsing")]
        public static void ShowUniDictsUsing(DataSource dataSource, List<int> links)
        {
            // A null or empty list shows a stop-icon warning and opens nothing.
            if (links == null || links.Count == 0) {
                ChooseBox.Show("Не выбран ни один справочник", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Stop);
                return;
            }   

            // Same generic presenter as the row-usage task, but with a different form code and
            // caption.
            DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(dataSource, "UNIDICT_FORM_USAGE",
                new BaseDictionaryIdentifier() { ObjectLinks = links },
                new Allabex.Core.Views.Abstract.ViewContext.FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal)
                {
                    FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                    {
                        Text = "Использование в формах",
                        Icon = ResourceProvider.LoadIconFromImage("document")
                    }
                }

                ).BeginOpen();
        }

        /// <summary>
        /// Single-dictionary wrapper over ShowUniDictsUsing.
        /// </summary>
        [Task("Svod.ShowUniDictUsing")]
        public static void ShowUniDictUsing(DataSource dataSource, int link_diction) 
        {
            // A negative link is rejected with a warning telling the user to save the dictionary
            // first. Zero and positive links pass through.
            if (link_diction < 0)
            {
                ChooseBox.Show("Недоступно для нового справочника. Сохраните справочник.", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Stop);
                return;
            }   
            // Wrapping the link in a one-element list means the empty-list check in
            // ShowUniDictsUsing never triggers on this path.
            ShowUniDictsUsing(dataSource, new List<int> { link_diction });
        }

        /// <summary>
        /// Shows, in a modal frame, other dictionaries that reference the given universal
        /// dictionaries.
        /// </summary>
        [Task("Svod.ShowUniDictUsingInOtherDicts")]
        public static void ShowUniDictUsingInOtherDicts(DataSource dataSource,  List<int> links)
        {
            // Same empty-selection guard and warning as ShowUniDictsUsing.
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show("Не выбран ни один справочник", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Stop);
                return;
            }   

            // Differs from ShowUniDictsUsing only in the form code and the caption.
            DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(dataSource, "UNIDICT_DICT_USAGE",
                new BaseDictionaryIdentifier() { ObjectLinks = links },
                new Allabex.Core.Views.Abstract.ViewContext.FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal)
                {
                    FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                    {
                        Text = "Использование в справочниках",
                        Icon = ResourceProvider.LoadIconFromImage("document")
                    }
                }

                ).BeginOpen();
        }

        #region СУФД

        /// <summary>
        /// Opens the export dialog modally for the single record given by link.
        /// </summary>
        [Task("Svod.ExportKcufkSufd")]
        public static void ExportKcufkSufd(DataSource dataSource, int link)
        {
            // The identifier carries only the link; everything else is left to the presenter.
            var ident = new ExportSufdIdentifier()
            {
                Link = link
            };

            var context = new Allabex.Core.Views.Abstract.ViewContext.FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal);

            // Resolved and opened the same way as the universal dictionary export.
            DomainProvider.ResolvePresenter<ExportSufdPresenter>(dataSource, ident, context).BeginOpen();
        }

        /// <summary>
        /// Opens the import presenter with only the data source and no identifier or frame context.
        /// </summary>
        [Task("Svod.ImportCsrSufd")]
        public static void ImportCsrSufd(DataSource dataSource) 
        {
            DomainProvider.ResolvePresenter<ImportSufdPresenter>(dataSource).BeginOpen();
        }  
        #endregion

        /// <summary>
        /// Copies the structure or contents of the chosen universal dictionaries from the
        /// presenter's database into every other known database. It exports them to one SQL script
        /// in the temp directory and then runs that script against each target. Progress and any
        /// per-database import protocol are reported through the presenter's view.
        /// </summary>
        [Task("Svod.SyncUniDicts")]
        public static void SyncUniDicts(ISimplePresenter presenter, List<int> links, bool exportonlystructure, bool delnotexistsdictionrow, bool closenotexistsdictionrow)
        {
            // Built up inside the background delegate and read in OnCompleted; stays empty if no
            // target returned a protocol.
            string protocol = string.Empty;
            presenter.BeginBackgroundCommand(
                      "Синхронизация..."
                      , BghInViewContextBuilder.
                      FromBackgroundCommand(
                          (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                          {
                              result = null;

                              // Fills the map of all configured data sources on the background
                              // handler; these are the candidate targets.
                              var map = new SvodDataSourcesMap();
                              map.Fill(bghandler);

                              // Requests a single SQL script file (no archive, no split files) in
                              // the system temp folder. The two flags control whether rows missing
                              // from the source are deleted or closed in the targets.
                              var expIdent = new UniDictExportIdentifier()
                              {
                                  PackToArchive = false,
                                  CloseNotExistsRow = closenotexistsdictionrow,
                                  DataSourceType = DataSourceTypeEOD.CONTRO_DICTION,
                                  DelNotExistsRow = delnotexistsdictionrow,
                                  DirectotyToSave = Path.GetTempPath(),                                                                   
                                  ExportOnlyStructure = exportonlystructure,
                                  Links = links,
                                  SaveToSomeFiles = false,
                                  SaveToSqlScript = true
                              };

                              // The export model is resolved against the source database and must
                              // be built before Export2 is called.
                              var expModel = SimpleModelProvider.ResolveModel<UniDictExportModel>(presenter.DataSource, expIdent);
                              expModel.Build(bghandler);

                              // Each returned file name has all backslashes removed before being
                              // combined with the temp directory. A name like "\\sync.sql" becomes
                              // "sync.sql" rather than an absolute path that would make
                              // Path.Combine drop the directory.
                              foreach (var file in expModel.Export2(bghandler, links))
                              {
                                  var path = Path.Combine(expIdent.DirectotyToSave, file.Replace("\\", string.Empty));
                                  // Files that do not exist are skipped without any message.
                                  if (File.Exists(path))
                                  {
                                      foreach (var dataSource in map.AllDataSources)
                                      {
                                          // The source database is excluded by comparing data
                                          // source Ids, so the script is never run back into the
                                          // database it came from.
                                          if (dataSource.Value.Id != presenter.DataSource.Id)
                                          {
                                              // A separate update model is resolved per target
                                              // database, so the script runs on that target's
                                              // connection.
                                              var appUpdateModel = SimpleModelProvider.ResolveModel<AppUpdateModel>(dataSource.Value);

                                              // Updates the background progress text with the
                                              // target server and database name before the import.
                                              ModelUtils.ShowBgState(bghandler, 0, string.Format("Импорт в БД {0}.{1}",
                                                                                                    dataSource.Value.Connection.Server,
                                                                                                    dataSource.Value.Connection.DataBase));

                                              // Read with Encoding.Default, the system's default
                                              // code page, for every target.
                                              var sqlText = File.ReadAllText(path, Encoding.Default);

                                              // Logs the script text to the source database, not
                                              // the target. The call is inside the target loop, so
                                              // it is logged once per target database.
                                              SaveDataModel.SaveException(bghandler, presenter.DataSource, "Скрипт синхронизации контрольных соотношений", sqlText);

                                              // Runs the script with DontSaveHistory set. Author
                                              // is the source connection's user, and the name and
                                              // full path come from the temp file.
                                              var impres = appUpdateModel.ExecuteScript2(new SqlScript()
                                              {
                                                  Text = sqlText,
                                                  Name = new FileInfo(path).Name,
                                                  Date = DateTime.Now,
                                                  FullName = path,
                                                  Description = "Ручная синхронизация универсального справочника между разделенными базами данных",
                                                  Author = presenter.DataSource.Connection.UserName,
                                                  Executed = DateTime.Now,
                                                  DontSaveHistory = true
                                              }, null);

                                              // Only a dictionary result with a "Protocol" key
                                              // contributes. Any other result is ignored, and so
                                              // is its outcome.
                                              if (impres is Dictionary<string, object> && ((Dictionary<string, object>)impres).ContainsKey("Protocol"))
                                              {
                                                  // Each target adds a bold HTML heading with server
                                                  // and database, followed by its protocol. For two
                                                  // targets, the protocols appear one after the other
                                                  // in loop order.
                                                  protocol += string.Format("<b>Протокол импорта в БД {0}.{1}</b><br><br>",
                                                                             dataSource.Value.Connection.Server,
                                                                             dataSource.Value.Connection.DataBase);

                                                  protocol += ((Dictionary<string, object>)impres)["Protocol"].ToString();
                                              }
                                                  
                                          }

                                      }

                                  }
                              }

                              // Success is signalled by returning true; any exception goes to
                              // OnFailed.
                              return true;
                          } ).OnProgress(BaseSvodPresenterUtils.OnProgress).OnCompleted((s, e) =>
                          {                             
                              // The protocol is shown only on a successful completion, only when
                              // non-empty, and only when the view can display HTML protocols.
                              if (e == CompleteState.BACKGROUND_TASK_OK && !string.IsNullOrEmpty(protocol) && presenter.View is IBaseSvodView)
                                  (presenter.View as IBaseSvodView).ShowHtmlProtocol(protocol);
                          } 
                        ).OnFailed((s, e) =>
                        {
                            // Saves and shows any exception under a fixed sync error caption.
                            Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при синхронизации справочников", e);
                        }), null
                  );
        }

        /// <summary>
        /// Opens the list of a simple entity whose key is the task's "code" parameter. The list is
        /// editable or read-only depending on the entity's permission flag.
        /// </summary>
        [Task("SvodSimpleEntityListOpen")]
        public static void SvodSimpleEntityListOpen(DataSource dataSource, ISimplePresenter presenter, SvodTaskDescription tasks)
        {
            // Returns without action if either the presenter or the task description is missing.
            if (presenter == null || tasks == null)
                return;

            string entityKey = "";
            var taskParams = tasks.GetParams();
            // The null-conditional makes a null parameter map and a missing "code" key both
            // compare unequal to true, so either case ends the task.
            if (taskParams?.TryGetValue("code", out entityKey) != true)
                return;

            // A key that is empty or only whitespace is treated as absent.
            if (String.IsNullOrWhiteSpace(entityKey))
                return;

            // Looks the entity up by key through the presenter's simple model; an unknown key
            // returns without any message.
            var entity = SvodEntityManagerModel.GetEntity(null, presenter.SimpleModel, entityKey);
            if (entity == null)
                return;

            // Edit mode is chosen only when the entity's CheckDictionPermisssion flag is set;
            // otherwise the list opens for viewing.
            var ident = new BaseDictionaryIdentifier()
            {
                OpenMode = entity.CheckDictionPermisssion ? BaseDictionaryOpenMode.Edit : BaseDictionaryOpenMode.View,
                Entity = entity
            };

            // The entity key is passed again alongside the identifier when resolving the
            // presenter. No frame context is given here, unlike the other tasks.
            var simpleEntityPresenter = DomainProvider.ResolvePresenter<SimpleEntityPresenter>(dataSource, entityKey, ident);
            if (simpleEntityPresenter == null)
                return;

            // Entities loaded from the local database open progressively, and the early return
            // keeps BeginOpen from running as well.
            if (entity.LoadByLocalDb)
            {
                simpleEntityPresenter.BeginProgressiveOpen();
                return;
            }

            // Every other entity uses the normal open.
            simpleEntityPresenter.BeginOpen();
        }
    }
}
