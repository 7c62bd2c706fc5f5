/*
 * Lists the rule groups of a calculation plan, opens the rule editor for a group and exports the
 * checked groups as two scripts. The export runs as a background command. The worker fills
 * msScript and pgScript through SaveDataModel.GetCalculateRuleExportScript, and a failure is
 * reported through Tasks.SaveAndShowSvodError. On success, the view receives a SAVE_FILE operation
 * carrying both scripts under the keys MSSCRIPT and PGSCRIPT.
 */
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.CalculateOptions;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CalculateOptions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CalculateOptions;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.CalculateOptions
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    /// <summary>
    /// Предетер групп правил для справочника правил(в плане расчета)
    /// </summary>
    public class CalculateRuleGroupPresenter : BaseDictionaryPresenterTemplate<ICalculateRuleGroupView, CalculateRuleGroupModel>
    {
        /// <summary>
        /// Открытие формы редактирования правил
        /// </summary>
        /// <param name="args">параметры редактирования</param>
        public override void TryEditRecord(EditBaseDictionaryEntityArgs args)
        {
            // Link goes into LinkCalcGroup, and a missing CopyLink is passed on as 0.
            this.ResolveSimplePresenter<CalculateRulePresenter>(new CalculateRuleIdentifier { LinkCalcGroup = args.Link, CopyLink = args.CopyLink.GetValueOrDefault(0) }).BeginOpen();
        }

        public override void OnExport(BaseSvodExportEventArgs args)
        {
            // Both locals are captured by the worker lambda and read by the completion lambda.
            // They are the only way the scripts pass from the background step to the completion
            // step.
            string msScript = null;
            string pgScript = null;
            this.BeginBackgroundCommand("Экспорт групп правил...",
                Core.DomainControllers.Abstract.Multithreading.BghInViewContextBuilder
                                                  .FromBackgroundCommand((Core.Multithreading.IBackgroundHandler bgHandler, out object result, object[] parameters) => {
                                                      result = null;
                                                      SaveDataModel.GetCalculateRuleExportScript(bgHandler, DataSource, args.CheckedItems.ToArray(), out msScript, out pgScript);
                                                      // Returns true with a null result whatever scripts
                                                      // were produced. The completion callback checks the
                                                      // scripts itself.
                                                      return true;
                                                  })
                                                  .OnFailed((s2, e2) => { Tasks.SaveAndShowSvodError("Ошибка при экспорте групп правил", e2); })
                                                  .OnCompleted((s3, e3) => {
                                                      // A file save is offered only when the run completed
                                                      // OK and both scripts are non-empty. If either
                                                      // script is null or empty, nothing is shown.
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
