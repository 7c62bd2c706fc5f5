/*
 * Imports the OGS dictionary from XML files and can open the resulting dictionary. The view raises
 * three events: find files, import them, and open the dictionary. Each handler runs its work
 * through BeginBackgroundCommand and acts on the outcome in the completion callback. Failures go
 * to Tasks.SaveAndShowSvodError. Background results are passed through the model or captured
 * locals, and the out result is always set to null. The file search and the import report progress
 * through OnProgress.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary._86N
{
  using Allabex.Core.DomainControllers.Abstract.Multithreading;
  using Allabex.Core.Multithreading;
  using Allabex.Core.Utils;
  using Allabex.Core.Views.Events;
  using Allabex.Svod.DomainModels.Dictionary._86N;
  using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
  using Allabex.Svod.DomainModels.Tasks;
  using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
  using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
  using Allabex.Svod.Utils.Structures;
  using Allabex.Svod.Utils.Structures.Dictionary;
  using Allabex.Svod.Views.UI.Dictionary._86N;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;

  /// <summary>
  /// Командующий формой импорта справочника ОГС из xml
  /// </summary>
  public class OGSDictionaryImportPresenter : BaseSvodSimplePresenter<IOGSDictionaryImportView, OGSDictionaryImportModel>
  {
    /// <summary>
    /// Подписка на события представления
    /// </summary>
    public override void SubscribeToViewEvents()
    {
      // The base class subscribes first, and unsubscribing runs in reverse order, so the base
      // handlers outlive these three.
      base.SubscribeToViewEvents();
      this.View.FindXml += this.View_FindXml;
      this.View.ImportXml += this.View_ImportXml;
      this.View.OpenUniDict += this.View_OpenUniDict;
    }

    /// <summary>
    /// Отписка от событий представления
    /// </summary>
    public override void UnsubscribeFromViewEvents()
    {
      this.View.FindXml -= this.View_FindXml;
      this.View.ImportXml -= this.View_ImportXml;
      this.View.OpenUniDict -= this.View_OpenUniDict;
      base.UnsubscribeFromViewEvents();
    }

    /// <summary>
    /// Обработчик события поиска xml файлов
    /// </summary>
    /// <param name="sender">Отправитель</param>
    /// <param name="args">Аргументы события</param>
    private void View_FindXml(IOGSDictionaryImportView sender, EventArgs args)
    {
      // The list is cleared before the search starts, so a failed search leaves it null rather
      // than showing the previous results.
      this.SimpleModel.FileList = null;
      this.BeginBackgroundCommand(
        "Поиск xml файлов...",
        BghInViewContextBuilder.FromBackgroundCommand(this.FindXml, new object[0])
        .OnCompleted((s2, e2) =>
        {
          // The completion state is not checked, so the view is notified after every completion
          // callback.
          this.View.AfterFindXml();
        })
        .OnFailed((s3, e3) =>
        {
          Tasks.SaveAndShowSvodError(e3.Message, e3);
        })
        .OnProgress(new ProgressChangedEventHandler(this.OnProgress)),
        null);
    }

    /// <summary>
    /// Обработчик события для непосредственного выполнения поиска xml-файлов
    /// </summary>
    /// <param name="bgHandler">Обработчик фоновой операции</param>
    /// <param name="result">Результат</param>
    /// <param name="objArgs">Аргументы</param>
    /// <returns>Признак успешного выполнения</returns>
    private bool FindXml(IBackgroundHandler bgHandler, out object result, object[] objArgs)
    {
      result = null;

      // Settings.FromFolder decides whether files are searched in a directory or on FTP. Both
      // paths receive the background handler.
      this.SimpleModel.FileList = this.SimpleModel.Settings.FromFolder ?
        this.SimpleModel.FindXmlsInDir(bgHandler) :
        this.SimpleModel.FindXmlsOnFtp(bgHandler);

      // The file-list schema is set up from the newly found list before the view reads it in
      // AfterFindXml.
      SvodEntityUtils.ConfigureTableByEntity(this.SimpleModel.FileListSchema, this.SimpleModel.FileList);

      return true;
    }

    /// <summary>
    /// Обработчик события импорта xml
    /// </summary>
    /// <param name="sender">Отправитель</param>
    /// <param name="args">Аргументы события</param>
    private void View_ImportXml(IOGSDictionaryImportView sender, EventArgs args)
    {
      // saveResult is written inside the background lambda and read in the completion callback. If
      // it is still null there, nothing is shown.
      SvodSaveResult saveResult = null;
      this.BeginBackgroundCommand(
        "Импорт xml...",
        BghInViewContextBuilder.FromBackgroundCommand(
          (IBackgroundHandler bgHandler, out object result, object[] objParams) =>
          {
            result = null;
            // The view's ClearDict flag is passed to the model's Import together with the
            // background handler.
            saveResult = this.SimpleModel.Import(bgHandler, this.View.ClearDict);
            return true;
          },
          new object[0])
        .OnCompleted((s2, e2) =>
        {
          if (saveResult != null)
          {
            // An ErrorID of 0 shows the success message. Any other value hands the whole result to
            // the view to display the logic errors.
            if (saveResult.ErrorID == 0)
            {
              ChooseBox.Show(
                "Справочник ОГС успешно импортирован",
                "Внимание",
                ChooseBoxButtons.OK,
                ChooseIcons.Information);
            }
            else
            {
              this.View.ShowLogicErrors(saveResult);
            }
          }
        })
        .OnFailed((s3, e3) =>
        {
          Tasks.SaveAndShowSvodError(e3.Message, e3);
        })
        .OnProgress(new ProgressChangedEventHandler(this.OnProgress)),
        null);
    }

    /// <summary>
    /// Обработчик события открытия справочника ОГС
    /// </summary>
    /// <param name="sender">Отправитель</param>
    /// <param name="args">Аргументы события</param>
    private void View_OpenUniDict(IOGSDictionaryImportView sender, EventArgs args)
    {
      // The link is kept in a captured local rather than on the model, so each open repeats the
      // lookup.
      int? dictionLink = null;
      this.BeginBackgroundCommand(
        "Подготовка данных...",
        BghInViewContextBuilder.FromBackgroundCommand(
            (IBackgroundHandler bghandler, out object result, object[] parameters) =>
            {
              dictionLink = OrganizationModel.GetDictionaryUnidictLink(
                bghandler,
                this.DataSource,
                "OGS_DICTIONARY");
              result = null;
              return true;
            },
            new object[0])
          .OnCompleted((s2, e2) =>
          {
            if (dictionLink.HasValue)
            {
              // The dictionary is opened only when a link was found. Otherwise the user is told
              // that the OGS dictionary could not be found.
              UniDictTreePresenter.OpenDictionary(this.DataSource, dictionLink.Value);
            }
            else
            {
              ChooseBox.Show(
                "Не удалось найти справочник ОГС",
                "Внимание",
                ChooseBoxButtons.OK,
                ChooseIcons.Information);
            }
          })
          .OnFailed((s3, e3) =>
          {
            Tasks.SaveAndShowSvodError(e3.Message, e3);
          }),
          null);
    }
  }
}
