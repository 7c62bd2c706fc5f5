namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using Allabex;
    using Allabex.Core.Collections;
    using Allabex.Core.DomainControllers.Abstract;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.Presenters;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.DomainModels.Abstract;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.Abstract.Frame.FrameInfo;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Core.Views.Events;
    using Allabex.Core.Views.ViewStates;
    using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
    using Allabex.Svod.DomainModels.Dictionary.UniDict;
    using Allabex.Svod.DomainModels.Tasks;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
    using Allabex.Svod.Utils.Constants;
    using Allabex.Svod.Utils.Enums;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
    using Allabex.Svod.Views.ViewStates;

    using SvodModels = Allabex.Svod.DomainModels;

    /// <summary>
    /// Конфигуратор справочника "Параметры".
    /// </summary>
    [KnownViewType(typeof(IAttributesDictionaryView))]
    [KnownModelType(typeof(AttributesDictionaryModel))]
    public class AttributesDictionaryPresenter : BaseDictionaryPresenterTemplate<IAttributesDictionaryView, AttributesDictionaryModel>
    {
        /// <summary>
        /// Получает ключ презентера, реализующего <see cref="ISelectable"/>, для вызова селектора из представлений.
        /// </summary>
        /// <param name="selectingViewArgs">Аргументы события <see cref="ISelectableView.Selecting"/> представления.</param>
        /// <returns>Возвращает ключ зависимого презентера, либо <c>null</c>, если вызываемый представлением презентер не найден.</returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                // Tree dictionaries use the standard tree selector with no identifier.
                case "ATTRIBUTE_UNIDICT_TREE":
                    // Для древовидных справочников применим стандартный презентер
                    return new SelectablePresenterKey(typeof(UniDictTreePresenter));
                // The direct cast assumes LINK_DICTION holds an int; a DBNull value on the current
                // row throws here.
                case "ATTRIBUTE_UNIDICT_COLUMN":
                    // Для табличных справочников применим кастомный презентер
                    var linkToDictionary = (int)((DataRow)selectingViewArgs.Current)["LINK_DICTION"];
                    // The selector is given a fixed far-future date of 2079-06-06 rather than
                    // today's date.
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), "UNIDICT_SELECT", new UniDictItemSelectIdentifier
                    {
                        DictionLink = linkToDictionary,
                        Date = new System.DateTime(2079, 6, 6)
                    });
                // Returning null means no selector is opened for an unknown relation.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Фоновая операция.
        /// </summary>
        /// <param name="args">Аргументы.</param>  
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                // Additional must contain ROW; it also receives DICTION, which the view reads in
                // AfterBackgroundOperation.
                case "TRY_EDIT_ATTRIBUTE":
                    // Получаем выделенную запись
                    var row = (DataRow)args.Additional["ROW"];
                    // uniDict stays null when the attribute links to no dictionary, and that null
                    // is still passed to the view under DICTION.
                    DataSet uniDict = null;
                    // Выполняем фоновую команду для подготовки справочника.
                    this.BeginBackgroundCommand("Подготовка справочника...", BghInViewContextBuilder.FromBackgroundCommand(
                        (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                        {
                            result = null;
                            // Если атрибут ссылается на справочник, то подготавливаем это справочник
                            if (!Utils.IsNullOrDBNullOrEmpty(row["LINK_DICTION"]))
                            {
                                uniDict = UniDictModel.LoadDictionary(
                                    // Фоновый обработчик
                                    bgHandler,
                                    // Источник
                                    this.DataSource,
                                    // Набор справочников
                                    this.SimpleModel.Dictionaries,
                                    // Идентификатор ссылающегося справочника
                                    (int)row["LINK_DICTION"],
                                    // Фильтр структуры
                                    null);
                            }
                            // Add throws if DICTION is already present, so one args instance can
                            // pass through this operation only once.
                            args.Additional.Add("DICTION", uniDict);
                            return true;
                        })
                          // Выполняем после завершения
                          .OnCompleted((s2, e2) => { ((IBaseDictionaryViewInheritable)this.View).AfterBackgroundOperation(args); })
                          // Показываем сообщение об исключении
                          .OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
                    break;
                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }

        /// <summary>
        /// Выбор значений.
        /// </summary>      
        /// <param name="sender">Параметры события.</param>
        /// <param name="selectedValues">Выбранные значения.</param>
        /// <param name="modifyingContext">Контекст обработки изменений.</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                // Picking from the tree forces the attribute to the link kind and clears every
                // default value and source field, so nothing tied to the old dictionary is kept.
                case "ATTRIBUTE_UNIDICT_TREE":
                    {
                        // Получаем выбранное значение от древовидного справочника
                        var curRow = selectedValues[0];
                        // Получаем текущую строку реестра атрибутов.
                        var row = (DataRow)modifyingContext.Current;
                        // Назначаем тип так, чтобы он был ссылочным по умолчанию
                        row["TYPE_ATTRIBUTE"] = (byte)SvodAttributeRecordType.Link;
                        // Изменяем тип данных, только если он ещё не задан
                        if (row["TYPE_DATA"].IsNullOrDBNullOrEmpty())
                        {
                            // A data type the user has already set is kept; Link is only the
                            // fallback.
                            row["TYPE_DATA"] = (byte)SvodAttributeValueType.Link;
                        }

                        // Изменяем ссылочные данные, в соответствии с выбранным справочником 
                        row["LENGTH"] = System.DBNull.Value;   // обнуляем
                        row["DEFAULT_LINK_DICTION_ROW"] = System.DBNull.Value;   // обнуляем
                        row["DEFAULT_DICTION_VALUE"] = System.DBNull.Value;   // обнуляем
                        row["DEFAULT_STRING"] = System.DBNull.Value;   // обнуляем
                        row["DEFAULT_VALUE"] = System.DBNull.Value;   // обнуляем
                        // This is the only value carried over from the selection; the column order
                        // is cleared because the chosen dictionary is new.
                        row["LINK_DICTION"] = curRow["LINK_DICTION"];
                        row["DICTION_COL_ORDER"] = System.DBNull.Value;  // обнуляем
                        row["SOURCE_NAME"] = System.DBNull.Value;  // обнуляем
                        row["SOURCE_COL"] = System.DBNull.Value;  // обнуляем
                        // EndEdit commits the row before TuneAttributeRow reads it.
                        row.EndEdit();

                        // Заполняем в соответствии с типом данных
                        this.SimpleModel.TuneAttributeRow(row);
                    }

                    break;
                // Picking a column keeps the attribute kind and the linked dictionary; it resets
                // the defaults, then fills the one that matches TYPE_DATA.
                case "ATTRIBUTE_UNIDICT_COLUMN":
                    {
                        // Получаем выбранное значение от табличного справочника
                        var curRow = selectedValues[0];
                        // Получаем текущую строку реестра атрибутов.
                        var row = (DataRow)modifyingContext.Current;

                        // Изменяем тип данных, только если он ещё не задан
                        if (row["TYPE_DATA"].IsNullOrDBNullOrEmpty())
                        {
                            // This guarantees TYPE_DATA is set before the Convert.ToByte below,
                            // which would otherwise fail on DBNull.
                            row["TYPE_DATA"] = (byte)SvodAttributeValueType.Link;
                        }

                        // Изменяем ссылочные данные, в соответствии с выбранным справочником 
                        row["DEFAULT_LINK_DICTION_ROW"] = System.DBNull.Value;   // обнуляем
                        row["DEFAULT_DICTION_VALUE"] = System.DBNull.Value;   // обнуляем
                        row["DEFAULT_STRING"] = System.DBNull.Value;   // обнуляем
                        row["DEFAULT_VALUE"] = System.DBNull.Value;   // обнуляем
                        row["SOURCE_NAME"] = System.DBNull.Value;  // обнуляем
                        row["SOURCE_COL"] = System.DBNull.Value;  // обнуляем
                        row["DICTION_COL_ORDER"] = curRow["DICTION_COL_ORDER"];

                        // Заполняем в соответствии с типом данных
                        var valueType = (SvodAttributeValueType)System.Convert.ToByte(row["TYPE_DATA"]);
                        // Only Link and String get a default from the chosen cell; every other
                        // type is left with its defaults cleared.
                        if (valueType == SvodAttributeValueType.Link)
                        {
                            row["DEFAULT_LINK_DICTION_ROW"] = curRow["LINK_DICTION_ROW"];
                        }
                        else if (valueType == SvodAttributeValueType.String)
                        {
                            row["DEFAULT_STRING"] = curRow["ACTIVE_CELL_VALUE"];
                            // The length comes with the string default so the stored value fits
                            // the declared length.
                            row["LENGTH"] = curRow["LENGTH"];
                        }

                        row.EndEdit();

                        this.SimpleModel.TuneAttributeRow(row);
                    }

                    break;
            }

            // Выполняем стандартный метод
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }
    }
}
