/*
 * Property-grid editor for refer-type settings properties. EditValue builds a "getDict" macro that
 * shows a selection form for the property's dictionary and names OnReferDictionaryCompleted as the
 * task to run when the macro ends. That task reads the selection back from the macro arguments and
 * saves it through ObjSettingsPresenter. EditValue itself returns the base result, so the change
 * is saved by the completion task.
 */
namespace Allabex.Meta.MonoViews.UIEditors
{
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.DomainControllers.Macro;
    using Allabex.Core.DomainObjects;
    using Allabex.Core.Identifiers;
    using Allabex.Core.MonoControls;
    using Allabex.Core.Tasks;
    using Allabex.Core.Utils.PropertyBag;
    using Allabex.Meta.DomainControllers.Presenters;
    using Allabex.Meta.Views.Objects;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;

    public class ReferEditor2 : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            PropertySpecDescriptor descr = (PropertySpecDescriptor)context.PropertyDescriptor;
            var property = (Core.DomainObjects.Settings.ObjProperty)descr.Item.Property;
            IWindowsFormsEditorService editor = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (editor != null)
            {
                // "Mode" is "0" for SINGLE_REFER and "2" for the other refer types. A BagUser of
                // -1 is passed as a null User.
                FunctionsFunction func = MacroFunctionsManager2.PrepareFunction("getDict", new Dictionary<string, object>
                {
                    {
                        "cDict",
                        property.CodeDict
                    },
                    {
                        "User",
                        descr.BagUser == -1 ? null : (object)descr.BagUser
                    },
                    {
                        "Mode",
                        property.DataType == "SINGLE_REFER" ? "0" : "2"
                    },
                    {
                        "CacheOff",
                        "true"
                    },
                    {
                        "PropCode",
                        property.Code
                    },
                    {
                        "DocCode",
                        property.ObjCode
                    },
                    {
                        "DisableAddNew",
                        "true"
                    }
                });

                MacroSequence macro = new MacroSequence(func)
                {
                    DataSource = null
                };
                // The select form is titled with the bag name and the item name joined by " - ".
                // UseCloseCode is set on the arguments passed to the selection form.
                DictionaryArguments args = new DictionaryArguments
                {
                    ShowSelectForm = true,
                    DictionaryName = descr.BagName + " - " + descr.Item.Name,
                    UseCloseCode = true
                };
                // The arguments are stored under "0" and the descriptor under "propDesc";
                // OnReferDictionaryCompleted reads both back by these keys.
                macro.Arguments.Add("0", args);
                macro.Arguments.Add("propDesc", descr);
                // This name must match the Task attribute on OnReferDictionaryCompleted.
                macro.OnCompleteTaskName = "OnReferDictionaryCompleted";
                MacroFunctionsManager2.ExecuteNextStep(null, macro);
            }
            return base.EditValue(context, provider, value);
        }

        [Task("OnReferDictionaryCompleted")]
        public static void OnReferDictionaryCompleted(MacroSequence macro)
        {
            DictionaryArguments args = macro.Arguments["0"] as DictionaryArguments;
            if (args != null)
            {
                if (!args.CancelNextPlugins)
                {
                    PropertySpecDescriptor descr = (PropertySpecDescriptor)macro.Arguments["propDesc"];
                    ObjSettingsPresenter presenter = DomainProvider.ResolvePresenter<ObjSettingsPresenter>(macro.DataSource, (IOutcomeIdentifier)descr.BagTag);
                    presenter.SaveRefer((IOutcomeIdentifier)descr.BagTag, descr, args.OriginallyCheckedLinks, args.SelectedLinks);
                }
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the property grid show a button that opens the dictionary.
            return UITypeEditorEditStyle.Modal;
        }
    }
}
