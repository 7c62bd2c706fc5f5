/*
 * Presents the dictionary of calculation rules and exports the checked entries as two scripts.
 * OnExport starts a background command whose worker calls
 * SaveDataModel.GetCheckSumsMDKS125ExportScript with the data source and the checked items. Errors
 * go to Tasks.SaveAndShowSvodError. A clean finish gives the view a SAVE_FILE operation with the
 * scripts under MSSCRIPT and PGSCRIPT. The flow matches the group export in
 * CalculateRuleGroupPresenter except for the script method and the messages.
 */
using Allabex.Svod.Views.UI.CalculateOptions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.CalculateOptions;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CalculateOptions;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.CalculateOptions
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    /// <summary>
    /// Справочник "Правила расчётов МДКС 1.2-5"
    /// </summary>
    public class CheckSumsMdks125Presenter : BaseDictionaryPresenterTemplate<ICheckSumsMdks125View, CheckSumsMdks125Model>
    {
        public override void OnExport(BaseSvodExportEventArgs args)
        {
            // Written by the worker lambda and read by the completion lambda. The closure carries
            // the scripts from the background step to the completion step.
            string msScript = null;
            string pgScript = null;
            this.BeginBackgroundCommand("Экспорт правил...",
                Core.DomainControllers.Abstract.Multithreading.BghInViewContextBuilder
                                                  .FromBackgroundCommand((Core.Multithreading.IBackgroundHandler bgHandler, out object result, object[] parameters) => {
                                                      result = null;
                                                      SaveDataModel.GetCheckSumsMDKS125ExportScript(bgHandler, DataSource, args.CheckedItems.ToArray(), out msScript, out pgScript);
                                                      // The result object stays null and the return value
                                                      // is always true. Whether anything is saved is
                                                      // decided by the completion check on the scripts.
                                                      return true;
                                                  })
                                                  .OnFailed((s2, e2) => { Tasks.SaveAndShowSvodError("Ошибка при экспорте правил", e2); })
                                                  .OnCompleted((s3, e3) => {
                                                      // Both scripts must be non-empty. A completed run
                                                      // that produced only one of them shows nothing to
                                                      // the user.
                                                      if ((e3 == Core.Multithreading.CompleteState.CompletedOK) && !string.IsNullOrEmpty(msScript) && !string.IsNullOrEmpty(pgScript))
                                                      {
                                                          this.View.AfterBackgroundOperation(new ObjectGroupOperationEventArgs()
                                                          {
                                                              OperationCode = "SAVE_FILE",
                                                              Additional = new Core.Collections.SerializableDictionary<string>()
                                                                              {
                                                                                  { "MSSCRIPT", msScript },
                                                                                  { "PGSCRIPT", pgScript }
                                                                              }
                                                          });

                                                      }
                                                  }),
                null);
        }
    }
}
