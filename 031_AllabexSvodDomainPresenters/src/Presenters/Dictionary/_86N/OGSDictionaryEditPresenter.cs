/*
 * Edits a table of organizations and their OGS entries. TryEditRecord opens a multi-select picker
 * under relation "DICTIONARY_UCHR", and the chosen organizations are written into rows. The
 * background operation "SELECT_OGS_UNIDICT" finds the OGS dictionary link, stores it on the model
 * for reuse, and opens a picker under relation "UNIDICT_SELECT" for one row.
 * GetSelectablePresenterKey chooses the picker presenter for each relation ID. OnValuesSelected
 * copies the picked values into the rows and then hands the selection to the view.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary._86N
{
  using System.Collections.Generic;
  using System.Linq;
  using Allabex.Core.Collections;
  using Allabex.Core.DomainControllers.Abstract.Multithreading;
  using Allabex.Core.DomainControllers.Abstract.Select;
  using Allabex.Core.DomainModels.Abstract;
  using Allabex.Core.Multithreading;
  using Allabex.Core.Utils;
  using Allabex.Core.Views.Events;
  using Allabex.Svod.DomainModels.Dictionary._86N;
  using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
  using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
  using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
  using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
  using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
  using Allabex.Svod.Views.UI.Dictionary._86N;
  using Allabex.Svod.Views.UI.Dictionary.Abstract;
  using Allabex.Svod.Views.UI.Dictionary.UniDict;

  /// <summary>
  /// Командующий формой редактирования ОГС
  /// </summary>
  public class OGSDictionaryEditPresenter : BaseDictionaryPresenterTemplate<IOGSDictionaryEditView, OGSDictionaryEditModel>
  {
    /// <summary>
    /// Получить ключ командующего для выбора значения
    /// </summary>
    /// <param name="selectingViewArgs">Отбираемые значения</param>
    /// <returns>Ключ командующего</returns>
    public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
    {
      // Any relation ID other than the two handled here falls through to null.
      switch (selectingViewArgs.RelationID)
      {
        case "DICTIONARY_UCHR":
          return new SelectablePresenterKey(typeof(OrganizationsDictionaryPresenter));
        case "UNIDICT_SELECT":
          // For this relation, Current is the tag built by OpenOgsDictionary, so its
          // "LINK_DICTION" entry holds the dictionary link found earlier.
          int linkDictiondate = System.Convert.ToInt32(((SerializableDictionary<string, object>)selectingViewArgs.Current)["LINK_DICTION"]);
          return new SelectablePresenterKey(
            typeof(UniDictItemSelectPresenter),
            "UNIDICT_SELECT",
            new UniDictItemSelectIdentifier { DictionLink = linkDictiondate, Date = new System.DateTime(2079, 6, 6) },
            null);
      }

      return null;
    }

    /// <summary>
    /// Обработчик выбора отбираемых значений
    /// </summary>
    /// <param name="sender">Отправитель</param>
    /// <param name="selectedValues">Отобранные значения</param>
    /// <param name="modifyingContext">Контекст измения записей</param>
    public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
    {
      // The relation ID decides which columns are filled. Any other relation only reaches the
      // final View.Select call.
      switch (modifyingContext.RelationID)
      {
        case "DICTIONARY_UCHR":
          foreach (SerializableDictionary<string> row in selectedValues)
          {
            System.Data.DataRow current = null;
            int rowIndex;
            // Current is treated as a row index. If it is null, empty, not an integer, or outside
            // 0..Rows.Count-1, a new row is appended instead. For example, Current "3" with two
            // rows gives a new row. With a valid index, every selected organization writes into
            // that same row, so the last one's values remain.
            if (!Utils.IsNullOrDBNullOrEmpty(modifyingContext.Current) &&
                int.TryParse(modifyingContext.Current.ToString(), out rowIndex) && rowIndex >= 0 &&
                rowIndex < this.SimpleModel.Data.Rows.Count)
            {
              current = this.SimpleModel.Data.Rows[rowIndex];
            }

            if (current == null)
            {
              // The new row is added to the table before its fields are set, so the assignments
              // below act on a row that already belongs to Data.
              current = this.SimpleModel.Data.NewRow();
              this.SimpleModel.Data.Rows.Add(current);
            }

            current["LINK_ORGANIZATION"] = row["LINK_ORGANIZATION"];
            current["ORGANIZATION_CODE"] = row["CODE"];
            current["ORGANIZATION_NAME"] = row["NAME"];
            current["NAME_SHORT"] = row["NAME_SHORT"];
            // EndEdit commits the field changes made to this row.
            current.EndEdit();
          }

          break;

        case "UNIDICT_SELECT":
          // INDEX is the row index put into the tag by OpenOgsDictionary when the picker was
          // opened.
          int rowIndexSource = System.Convert.ToInt32(((SerializableDictionary<string, object>)modifyingContext.Current)["INDEX"]);
          foreach (SerializableDictionary<string> row in selectedValues)
          {
            System.Data.DataRow current = null;
            if (rowIndexSource >= 0 && rowIndexSource < this.SimpleModel.Data.Rows.Count)
            {
              current = this.SimpleModel.Data.Rows[rowIndexSource];
            }

            // If the stored index is outside the table, for example because rows were removed in
            // the meantime, the selection is ignored for that row.
            if (current != null)
            {
              // Dictionary columns CODE and COL1 to COL7 are mapped one by one onto the OGS_*
              // columns. The row and history links are kept so the entry stays tied to the
              // dictionary record.
              current["OGS_REGNUM"] = row["CODE"];
              current["OGS_BUSINESSSTATUS"] = row["COL1"];
              current["OGS_NAME"] = row["COL2"];
              current["OGS_INNKPP"] = row["COL3"];
              current["OGS_OKATO"] = row["COL4"];
              current["OGS_BUDGET"] = row["COL5"];
              current["OGS_GRBS"] = row["COL6"];
              current["OGS_OKPO"] = row["COL7"];
              current["LINK_DICTION_ROW"] = row["LINK_DICTION_ROW"];
              current["LINK_DICTION_ROW_HISTORY"] = row["LINK_DICTION_ROW_HISTORY"];
              current.EndEdit();
            }
          }

          break;
      }

      // The view is notified for every relation, and only after the row updates above.
      this.View.Select(sender, selectedValues, modifyingContext, this.SimpleModel);
    }

    /// <summary>
    /// Попытаться изменить запись в справочнике
    /// </summary>
    /// <param name="args">Аргументы открытия формы редактирования записи справочника</param>
    public override void TryEditRecord(EditBaseDictionaryEntityArgs args)
    {
      // Every current row must supply its LINK_ORGANIZATION as an int. The distinct links are
      // passed to the picker as a view-state tag.
      var listLinkOrganization =
        this.SimpleModel.Data.Select().Select(dr => (int)dr["LINK_ORGANIZATION"])
                     .Distinct()
                     .ToList();

      SelectingViewEventArgs e =
        new SelectingViewEventArgs.Builder("DICTIONARY_UCHR", null)
          .MultiSelect(true)
          .Tag(new Svod.DomainObjects.SelectContexts.BaseDictionaryViewStateTag(listLinkOrganization))
        .Build();

      // The selection result comes back through OnValuesSelected with relation "DICTIONARY_UCHR"
      // and no Current. As a result, each picked organization becomes a new row.
      this.OnValuesSelecting(e);
    }

    /// <summary>
    /// Запуск фоновой операции
    /// </summary>
    /// <param name="args">Аргументы операции</param>
    public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
    {
      // Only "SELECT_OGS_UNIDICT" is handled here. Every other operation code goes to the base
      // implementation.
      switch (args.OperationCode)
      {
        case "SELECT_OGS_UNIDICT":
          this.TryOpenOgsDictionary(args);
          break;

        default:
          base.BackgroundOperation(args);
          break;
      }
    }

    private void TryOpenOgsDictionary(ObjectGroupOperationEventArgs args)
    {
      // Single throws unless exactly one object link is passed. That link is used as the table row
      // index.
      int rowIndex = args.ObjectLinks.Single();
      // Once the link is stored on the model, later calls open the picker directly without a
      // background lookup.
      if (this.SimpleModel.OgsDictionaryLink.HasValue)
      {
        this.OpenOgsDictionary(this.SimpleModel.OgsDictionaryLink.Value, rowIndex);
      }
      else
      {
        this.BeginBackgroundCommand(
          "Получение справочника ОГС",
          BghInViewContextBuilder.FromBackgroundCommand(
            (IBackgroundHandler bghandler, out object result, object[] parameters) =>
            {
              // The lookup result is stored on the model. If it is null, the next call runs the
              // lookup again.
              this.SimpleModel.OgsDictionaryLink = OrganizationModel.GetDictionaryUnidictLink(
                bghandler,
                this.DataSource,
                "OGS_DICTIONARY");
              result = null;
              return true;
            },
            new object[0])
          .OnCompleted((s2, e2) =>
          {
            // Only a Completed state acts. With any other state, no picker is opened and no
            // message is shown.
            if (e2 == CompleteState.Completed)
            {
              if (this.SimpleModel.OgsDictionaryLink.HasValue)
              {
                this.OpenOgsDictionary(this.SimpleModel.OgsDictionaryLink.Value, rowIndex);
              }
              else
              {
                ChooseBox.Show(
                  "Не удалось найти справочник ОГС",
                  "Внимание",
                  ChooseBoxButtons.OK,
                  ChooseIcons.Information);
              }
            }
          })
          .OnFailed((s3, e3) =>
          {
            Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при получении справочника ОГС", e3);
          }),
          null);
      }
    }

    /// <summary>
    /// The tag keys are read back later: "LINK_DICTION" in GetSelectablePresenterKey and "INDEX" in
    /// OnValuesSelected.
    /// </summary>
    private void OpenOgsDictionary(int dictionLink, int rowIndex)
    {
      SerializableDictionary<string, object> tag =
        new SerializableDictionary<string, object>
        {
          { "LINK_DICTION", dictionLink },
          { "INDEX", rowIndex }
        };

      this.OnValuesSelecting(new SelectingViewEventArgs("UNIDICT_SELECT", tag));
    }
  }
}
