using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Core.Utils.PropertyBag;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.WinViews.UI;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.Views.Extensions;
using Allabex.Core.Serialization;
using Allabex.SMU.WinViews;
using Allabex.SMU.WinViews.Tasks;
using Allabex.SMU.WinViews.Extensions;
using Allabex.SMU.Utils.Extensions;

namespace Allabex.SMU.WinViews.UI.PropertyGridL.TypeEditors
{
    /// <summary>
    /// Modal property-grid editor that opens the change history of the selected property through a
    /// macro function. It chooses between a correspondence variant and an object variant by whether
    /// the view's schema has a PANEL_CORR_PROP_GRID control. The grid value itself is never changed
    /// by this editor.
    /// </summary>
    public class SmuHistTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var pd = (PropertySpecDescriptor)context.PropertyDescriptor;
            // The bag tag must be the document's DocumentEditOutcomeInfo, or the cast throws.
            var outcomeInfo = (DocumentEditOutcomeInfo)pd.BagTag;
            var prop = (SmuObjDiscr) pd.Item.Property;
            var objCcode = outcomeInfo.DocumentSchema.ObjectCode;

            var ws = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (ws != null)
            {
                var prAlias = prop.LinkParam;
                // The same panel check decides both the link column read here and which history
                // function is built below.
                var linkMasterField = outcomeInfo.ControlSchemas.ContainsKey("PANEL_CORR_PROP_GRID") ? "link_objcorr" : "link";
                // The link is taken from the first row of the first data table, so that row must
                // exist.
                var alias = outcomeInfo.Outcome.Data.Tables[0].Rows[0][linkMasterField].To<int>();
                // History is not opened for a record or property link that IsNewLink reports as
                // new.
                if (DataUtils.IsNewLink(alias) || DataUtils.IsNewLink(prAlias))
                    return base.EditValue(context, provider, value);

                FunctionsFunction f;
                if(outcomeInfo.ControlSchemas.ContainsKey("PANEL_CORR_PROP_GRID"))
                {
                    // The two variants differ only in function name, object code and the first
                    // parameter name. The header gets the property name in quotes appended, for
                    // example ' "Width"'.
                    f = MacroFunctionsManager2.PrepareFunction("MSS.HistOpen", new Dictionary<string, object>
                    {
                        {"cObjCode","MSS_OCORR_PR_HIST" },
                        {"cDocCode", string.IsNullOrEmpty(objCcode)? string.Empty:objCcode},
                        {"cHeaderAppend", string.IsNullOrEmpty(prop.Name)? string.Empty: " \""+prop.Name+"\""},
                        {"ParamNames","@nLinkObjCorr,@cProp" },
                        {"ParamValues",new object[] {alias, prAlias}},
                    });
                }
                else
                {
                    f = MacroFunctionsManager2.PrepareFunction("MSU.HistOpen", new Dictionary<string, object>
                    {
                        {"cObjCode","MSU_OBJC_PR_HIST" },
                        {"cDocCode", string.IsNullOrEmpty(objCcode)? string.Empty:objCcode},
                        {"cHeaderAppend", string.IsNullOrEmpty(prop.Name)? string.Empty: " \""+prop.Name+"\""},
                        {"ParamNames","@nLinkObjC,@cProp" },
                        {"ParamValues",new object[] {alias, prAlias}},
                    });
                }

                    // The prepared function runs as a new macro sequence whose dictionary form is
                    // titled "bag name - item name".
                    var macroSeq = new MacroSequence(f);
                    var args = new DictionaryArguments
                    {
                        ShowSelectForm = true,
                        DictionaryName = pd.BagName + " - " + pd.Item.Name
                    };
                    macroSeq.Arguments.Add(MacroSequenceArguments.SimpleDictionary, args);
                    // The outcome info is passed to the macro under the key "PropGridOutcomeInfo".
                    macroSeq.Arguments.Add("PropGridOutcomeInfo", outcomeInfo);
                    MacroFunctionsManager2.ExecuteNextStep(null, macroSeq);
            }

            // UITypeEditor.EditValue returns the value unchanged, so the grid keeps its current
            // value.
            return base.EditValue(context, provider, value);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }
    }
}
