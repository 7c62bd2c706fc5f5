/*
 * Applies control and label attributes to one control of a document edit view, taken from an
 * attribute string in the macro arguments. X_CONDITION chooses between X_ATTR and X_ATTR2. The
 * chosen string is parsed into a control part and a label part, and its positions and sizes are
 * scaled by the screen scaling factor. Each part is then applied to the control named by
 * X_CONTROLNAME.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Core.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Utils;
using Allabex.Core.MonoControls;
using Allabex.Meta.MonoViews.UI;
using System.Windows.Forms;

namespace Allabex.Budget.MonoViews.Tasks.Macros.MacrosWrapperClasses
{
  public static class SetAttr
  {
    public static void Execute(MacroSequence macro)
    {
      DocumentEditOutcomeInfo outcomeInfo = macro.DocumentOutcomeInfo as DocumentEditOutcomeInfo;

      if (outcomeInfo == null)
      {
        MacroFunctionsManager2.InvokeStepComplete(macro);
        return;
      }

      string attrFirst = macro.TryGetStringArgument("X_ATTR");
      string controlName = macro.TryGetStringArgument("X_CONTROLNAME");
      string attrSecond = macro.TryGetStringArgument("X_ATTR2");
      string condition = (macro.TryGetArgument("X_CONDITION")).KSSmartCast();
      int conditionId = condition.ParseCondition();
      // An empty condition forces id 1, so X_ATTR is used whatever ParseCondition returned.
      if (condition == "")
      {
        conditionId = 1;
      }

      // An id of -1 is treated as a bad condition: an error is shown and nothing is applied.
      if (conditionId == -1)
      {
        ErrorHelper.ShowError("Ошибка в макросе SetAttr: Неверно задано условие");
        MacroFunctionsManager2.InvokeStepComplete(macro);
        return;
      }

      // Id 1 selects X_ATTR, and any other accepted id selects X_ATTR2.
      Attr schemaAttributes = DocumentEditSchemaAdapter.ExtractAttributes(conditionId != 1 ? attrSecond : attrFirst);
      if (schemaAttributes != null)
      {
        var scalingFactor = ControlUtils.GetScalingFactor();

        // Only the first control entry, Ctrl[0], is applied. Label properties go separately
        // through ApplyLabelAttributes.
        if (schemaAttributes.Ctrl != null && schemaAttributes.Ctrl.Length > 0)
        {
          SerializableDictionary<string, string> ctrlAttrs = new SerializableDictionary<string, string>();
          DocumentEditSchemaAdapter.ParseAttributes(ctrlAttrs, schemaAttributes.Ctrl[0].Props);
          ScaleAttributes(ctrlAttrs, scalingFactor);
          ((IDocumentEditView)outcomeInfo.View).ApplyControlAttributes(controlName, ctrlAttrs);
        }
        if (schemaAttributes.Lbl != null)
        {
          SerializableDictionary<string, string> lblAttrs = new SerializableDictionary<string, string>();
          DocumentEditSchemaAdapter.ParseAttributes(lblAttrs, schemaAttributes.Lbl.Props);
          ScaleAttributes(lblAttrs, scalingFactor);
          ((IDocumentEditView)outcomeInfo.View).ApplyLabelAttributes(controlName, lblAttrs);
        }

      }

      MacroFunctionsManager2.InvokeStepComplete(macro);
    }

    private static void ScaleAttributes(SerializableDictionary<string, string> attributes, SizeF scaleFactor)
    {
      // Iterates a copy of the keys, so values can be reassigned inside the loop.
      var attrKeys = new List<string>(attributes.Keys);
      foreach (string key in attrKeys)
      {
        string value = attributes[key].Trim();
        // Keys match without regard to case. Width and left scale along X, and height and top
        // along Y. Their values must parse as integers, or int.Parse throws. Other keys are left
        // unchanged.
        if (string.Compare(key, "width", true) == 0 || string.Compare(key, "left", true) == 0)
        {
          attributes[key] = ControlUtils.ScaleX(int.Parse(value), scaleFactor).ToString();
        }
        else if (string.Compare(key, "height", true) == 0 || string.Compare(key, "top", true) == 0) {
          attributes[key] = ControlUtils.ScaleY(int.Parse(value), scaleFactor).ToString();
        }
      }
    }
  }
}
