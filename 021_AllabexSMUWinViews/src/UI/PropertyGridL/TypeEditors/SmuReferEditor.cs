/*
 * Modal property-grid editor that starts a selection from a reference dictionary for a property.
 * The dictionary comes from the property row's dict_code. Text that begins like an XML document is
 * deserialized as a ready Functions list. Any other text is treated as a dictionary code for the
 * Msu.getDictProp function. The resulting macro runs with the property descriptor, the parameter
 * code and the outcome info as arguments, and the grid value is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.Serialization;
using Allabex.Core.Utils.PropertyBag;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.WinViews.UI;
using Allabex.SMU.Views.Extensions;

namespace Allabex.SMU.WinViews.UI.PropertyGridL.TypeEditors
{
    public class SmuReferEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var pd = (PropertySpecDescriptor)context.PropertyDescriptor;
            var outcomeInfo = (DocumentEditOutcomeInfo)pd.BagTag;
            var prop = (SmuObjDiscr) pd.Item.Property;
            ((IBaseDocumentEditView)outcomeInfo.View).PrepareActiveDataIndexes();

            var ws = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));
            var dict_code = prop.Row["dict_code"].ToString();
            // Runs when an editor service is available, and also when dict_code is empty, in which
            // case the Msu.getDictProp branch is used with an empty dictionary code.
            if (ws != null || string.IsNullOrEmpty(dict_code))
            {
                Functions sel;

                if (dict_code.StartsWith("<?xml", StringComparison.OrdinalIgnoreCase) ||
                    dict_code.StartsWith("<xml", StringComparison.OrdinalIgnoreCase))
                    sel = dict_code.XmlDeserialize<Functions>();
                else
                {
                    // Requests the link and value fields of the dictionary, mapped to dict_link
                    // and value, for the row's param_code.
                    var gdp = MacroFunctionsManager2.PrepareFunction("Msu.getDictProp", new Dictionary<string, object>
                    {
                        { "cDict", dict_code },
                        { "cDictFields", "link,value" },
                        { "cColFields", "dict_link,value" },
                        { "ParamNames", "@cProp" },
                        { "ParamValues", prop.Row["param_code"].ToString() }
                    });
                    sel = new Functions {Items = new[] {gdp}};
                }
                var macroSeq = new MacroSequence(sel);
                var args = new DictionaryArguments
                {
                    ShowSelectForm = true,
                    DictionaryName = pd.Item.Name
                };
                macroSeq.Arguments.Add(MacroSequenceArguments.SimpleDictionary, args);
                // The macro receives the parameter code, the property descriptor and the outcome
                // info under the keys "cPropCode", "propDesc" and "OutcomeInf".
                macroSeq.Arguments.Add("cPropCode", prop.Row["param_code"].ToString());
                macroSeq.Arguments.Add("propDesc", pd);
                macroSeq.Arguments.Add("OutcomeInf", outcomeInfo);
                MacroFunctionsManager2.ExecuteNextStep(null, macroSeq);
            }
            // UITypeEditor.EditValue returns the value it was given.
            return base.EditValue(context, provider, value);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
