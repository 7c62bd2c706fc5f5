/*
 * Edits the settings of the record identified by OutcomeIdentifier.ArmLink by letting the user
 * pick users, user groups and selections in other presenters. GetSelectablePresenterKey chooses
 * which presenter opens for a relation ID. When the pick is confirmed, OnValuesSelected gets the
 * chosen values under the same relation ID. It appends the ones not already present to the model's
 * Users or Selections table, stamped with the current ArmLink, and then passes control to the base
 * class.
 */
using System;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.SvodArm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.SvodArm;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Selection;
using Allabex.Svod.Views.UI.SvodArm;

namespace Allabex.Svod.DomainPresenters.Presenters.SvodArm
{
    public class SvodArmSettingsPresenter : BaseSvodSimplePresenter<ISvodArmSettingsView, SvodArmSettingsModel>
    {

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Each relation ID handled here needs a matching case in OnValuesSelected, or the
            // picked rows are passed to the base without being added.
            switch (selectingViewArgs.RelationID)
            {
                // Users and user groups both open UserAdmPresenter; the relation ID passed along
                // tells the two apart when the values come back.
                case "SVOD_USER_LIST":
                case "SVOD_USER_GROUP_LIST":
                    return new SelectablePresenterKey(typeof(UserAdmPresenter),
                        selectingViewArgs.RelationID, selectingViewArgs.OutcomeIdentifier);
                case "SVOD_LIST_SELECTION":
                    // The selection list opens inside a frame with a fixed title; any other
                    // relation ID falls through to the base mapping.
                    return new SelectablePresenterKey(typeof(SelectionListPresenter),
                        selectingViewArgs.RelationID, selectingViewArgs.OutcomeIdentifier,
                              new FrameContext { FrameInfo = new FrameInfo { Text = "Выборки" } });
                default:
                    return base.GetSelectablePresenterKey(selectingViewArgs);
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "SVOD_USER_LIST":
                    // A value whose LINK_USER is already in Users is skipped. Rows added earlier
                    // in this loop are visible to Select, so repeats within one pick are skipped
                    // as well.
                    foreach (SerializableDictionary<string> serializableDictionary in (DictionaryList)selectedValues)
                    {
                        //запрет на добавление дублей
                        if (this.SimpleModel.Users.Select(string.Format("[{0}] = {1}", "LINK_USER", serializableDictionary["LINK_USER"])).Length != 0)
                            continue;
                        DataRow row = SimpleModel.Users.NewRow();
                        row["LINK_ARM"] = SimpleModel.OutcomeIdentifier.ArmLink;
                        row["LINK_USER"] = serializableDictionary["LINK_USER"];
                        // When SYS_ADM converts to true, the row gets the administrator label;
                        // otherwise it gets the ordinary user label.
                        row["TYPE_NAME"] = Convert.ToBoolean(serializableDictionary["SYS_ADM"]) ? "администратор": "пользователь";
                        row["LOGIN"] = serializableDictionary["LOGIN"];
                        row["NOTE"] = serializableDictionary["NOTE"];
                        row["FIO"] = serializableDictionary["FIO"];
                        SimpleModel.Users.Rows.Add(row);
                    }
                    break;
                case "SVOD_USER_GROUP_LIST":
                    // Groups go into the same Users table and share the LINK_USER duplicate check,
                    // so a group whose link matches an existing user row is skipped.
                    foreach (SerializableDictionary<string> serializableDictionary in (DictionaryList)selectedValues)
                    {
                        //запрет на добавление дублей
                        if (this.SimpleModel.Users.Select(string.Format("[{0}] = {1}", "LINK_USER", serializableDictionary["LINK_USER"])).Length != 0)
                            continue;
                        DataRow row = SimpleModel.Users.NewRow();
                        row["LINK_ARM"] = SimpleModel.OutcomeIdentifier.ArmLink;
                        row["LINK_USER"] = serializableDictionary["LINK_USER"];
                        // Group rows carry a fixed type label and leave FIO unset.
                        row["TYPE_NAME"] ="группа";
                        row["NOTE"] = serializableDictionary["NOTE"];
                        row["LOGIN"] = serializableDictionary["LOGIN"];
                        SimpleModel.Users.Rows.Add(row);
                    }
                    break;
                case "SVOD_LIST_SELECTION":
                    // Selections are de-duplicated on LINK_SELECT against the Selections table in
                    // the same way as users.
                    foreach (SerializableDictionary<string> serializableDictionary in (DictionaryList)selectedValues)
                    {
                        //запрет на добавление дублей
                        if (this.SimpleModel.Selections.Select(string.Format("[{0}] = {1}", "LINK_SELECT", serializableDictionary["LINK_SELECT"])).Length != 0)
                            continue;
                        DataRow row = SimpleModel.Selections.NewRow();
                        row["LINK_ARM"] = SimpleModel.OutcomeIdentifier.ArmLink;
                        row["LINK_SELECT"] = serializableDictionary["LINK_SELECT"];
                        row["NAME"] = serializableDictionary["NAME"];
                        row["NOTE"] = serializableDictionary["NOTE"];
                        SimpleModel.Selections.Rows.Add(row);
                    }
                    break;
            }
            // The base handler runs for every relation ID, including ones matched by no case
            // above, and always after the rows have been added.
            base.OnValuesSelected(sender, (DictionaryList)selectedValues, modifyingContext);
        }
    }
}
