/*
 * Edits the list of users attached to one dictionary database. When the view asks for a selector,
 * GetSelectablePresenterKey opens the user administration presenter in a main tab for the
 * user-list relation. The users picked there come back to OnValuesSelected, which appends each one
 * not yet present to the model's Users table, links it to the database from the model identifier,
 * and switches the view into edit state. After a save that reports no error, OnSaved reloads any
 * open database dictionary window so it shows the saved state.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    using System.Collections.Generic;
    using System.Data;

    using Allabex;
    using Allabex.Core.Collections;
    using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.DomainModels.Abstract;
    using Allabex.Core.Views.Abstract.Frame.FrameInfo;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainModels.Dictionary.Abstract;
    using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
    using Allabex.Svod.Utils;
    using Allabex.Svod.Utils.Enums;
    using Allabex.Svod.Utils.Structures;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

    using SvodModels = Allabex.Svod.DomainModels;

    /// <summary>
    /// Конфигуратор справочника "Пользователи базы словарей".
    /// </summary>
    public class DictionaryDatabaseEditPresenter :
        BaseSvodSimplePresenter<IDictionaryDatabaseEditView, DictionaryDatabaseEditModel>
    {
        /// <summary>Получает ключ презентера, реализующего <see cref="ISelectable" />, для вызова селектора из
        /// представлений.</summary>
        /// <param name="selectingViewArgs">Аргументы события <see cref="ISelectableView.Selecting"/>
        /// представления.</param>
        /// <returns>Возвращает ключ зависимого презентера, либо <c>null</c>, если вызываемый представлением
        /// презентер не найден.</returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Only the user-list relation has a selector; any other relation ID falls through to
            // the null return, which tells the caller that no presenter was found.
            switch (selectingViewArgs.RelationID)
            {
                case "SVOD_USER_LIST":
                    {
                        // The tab caption comes from the current value's ToString. The relation ID
                        // and the view's outcome identifier are passed on unchanged to the user
                        // administration presenter.
                        return new SelectablePresenterKey(typeof(Admin.UserAdmPresenter), selectingViewArgs.RelationID, 
                            selectingViewArgs.OutcomeIdentifier,
                            new FrameContext(Core.Views.Abstract.Frame.FrameType.MainFrameTab)
                                {
                                    FrameInfo = new FrameInfo
                                        {
                                            Text = selectingViewArgs.Current.ToString()
                                        }
                                });
                    }
            }

            return null;
        }

        /// <summary>Выбор значений.</summary>      
        /// <param name="sender">Параметры события.</param>
        /// <param name="selectedValues">Выбранные значения.</param>
        /// <param name="modifyingContext">Контекст обработки изменений.</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "SVOD_USER_LIST":
                    {
                        // Each selected user is handled separately, so a multi-selection adds
                        // several rows in one pass.
                        foreach (var selectedValue in selectedValues)
                        {
                            var linkUser = System.Convert.ToInt32(selectedValue["LINK_USER"]);

                            // The existence check filters Users by the numeric link: a user with
                            // link 5 gives the filter "[LINK_USER] = 5". Rows added earlier in
                            // this loop are already in the table, so a user selected twice is
                            // added only once.
                            if (this.SimpleModel.Users.Select(string.Format("[{0}] = {1}", "LINK_USER", linkUser)).Length == 0)
                            {
                                // The new row copies the login, full name and note from the
                                // selection so they can be shown without another load, and ties
                                // the user to the edited database through LINK_DATABASE.
                                var standartRow = this.SimpleModel.Users.NewRow();
                                standartRow["LINK_DATABASE"] = this.SimpleModel.OutcomeIdentifier.Link;
                                standartRow["LINK_USER"] = selectedValue["LINK_USER"];
                                standartRow["loginame"] = selectedValue["LOGIN"];
                                standartRow["fio"] = selectedValue["FIO"];
                                standartRow["note"] = selectedValue["NOTE"];

                                this.SimpleModel.Users.Rows.Add(standartRow);
                                standartRow.EndEdit();
                            }
                        }

                        // Edit state is switched on for this relation even when every selected
                        // user was already present and nothing was added.
                        this.View.SetEditState(true);
                    }

                    break;

            }

            // Выполняем стандартный метод
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);

            // Выполняем стандартный метод
            base.OnValuesSelected(sender, selectedValues, modifyingContext);
        }

        /// <summary>Сохранение.</summary>
        /// <param name="sender">Отправитель события задачи.</param>
        /// <param name="args">Параметры завершения сохранения.</param>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // The cast expects the save task to return an SvodSaveResult, and a zero ErrorID is
            // taken as success.
            var standartResult = (SvodSaveResult)args.SaveResult;

            if (standartResult.ErrorID == 0)
            {
                // После сохранения обновляем открытое окно справочника баз данных
                BaseDictionaryPresenterTemplate<IBaseDictionaryView, BaseDictionaryModel>.TryReloadOpenedPresenter<DictionaryDatabasePresenter, DictionaryDatabaseModel, IDictionaryDatabaseView>(DataSource, "DICTIONARY_DATABASE");
           
            }

            // The base handler runs whether or not the save succeeded; on success it runs after
            // the reload.
            base.OnSaved(sender, args);
        }
    }
}
