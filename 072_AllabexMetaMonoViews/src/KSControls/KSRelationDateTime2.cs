/*
 * Date-time editor that, after normal binding, links itself to a related grid on a document edit
 * view. It resolves the grid code from the schema's TableOrder alias and looks up that grid's
 * schema to get its table name. It then subscribes the view to the grid's ValueChanged event under
 * "Meta.Document.ChangeDSCurRec", passing the outcome, data set number, grid code and table name
 * as arguments.
 */
using System;
using System.Collections.Generic;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.MonoViews.KSControls
{
    public class KSRelationDateTime2 : KSDateTimeEditor2
    {
        public KSRelationDateTime2()
        {
        }

        public override void BindData()
        {
            base.BindData();

            if (OutcomeInfo == null || Schema == null)
            {
                return;
            }

            if (OutcomeInfo.View is IDocumentEditView)
            {
                IDocumentEditView view = OutcomeInfo.View as IDocumentEditView;
                string relationGridCode = view.GetGridCodeByAlias(Schema.TableOrder);
                // The returned schema's TableName is read without a null check, so the grid code
                // must resolve to a schema.
                ControlSchema2 fieldSchema = view.GetControlSchemaByCode(relationGridCode);

                Dictionary<String, object> args = new Dictionary<String, object>();
                args.Add("OUTCOMEINFO", OutcomeInfo);
                args.Add("dsNum", Schema.TableOrder);
                args.Add("masterGridCode", relationGridCode);
                args.Add("tableName", fieldSchema.TableName);

                ViewEventDescription description = new ViewEventDescription(
                        relationGridCode, ViewEvents.ValueChanged, "Meta.Document.ChangeDSCurRec", args);

                view.SubscribeToViewEvents(description);
            }
        }
    }
}
