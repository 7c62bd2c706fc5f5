/*
 * Makes the same condition-driven attribute choice as the schema task, but sends the result to a
 * live view instead of writing it into the schema. The chosen attribute text is read from the
 * control's schema and parsed. Its position and size entries are rescaled by the given scaling
 * factor. The dictionaries are then handed to the view, keyed by the control's object code. Label
 * attributes are sent only when the control has a label control.
 */
using Allabex.Core.DomainModels.Utils;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Tasks;
using Allabex.Core.Views;
using Allabex.Core.Views.Controls;
using Allabex.Core.WinViews.KSControls;
using Allabex.Utilities.Serialization;
using Microsoft.Extensions.Logging;
using System;
using System.Drawing;
using System.Linq;

namespace Allabex.SMU.WinViews.Tasks;

public class ConfigEditViewAttrTask : IHaveTasks
{
    private readonly LogicalAnalyzer m_logicalAnalyzer;

    private readonly ILogger m_logger;

    public ConfigEditViewAttrTask(LogicalAnalyzer logicalAnalyzer, ILoggerFactory loggerFactory)
    {
        m_logicalAnalyzer = logicalAnalyzer;
        m_logger = loggerFactory.CreateLogger<ConfigEditSchemaAttrTask>();
    }

    /// <summary>
    /// Results other than 1 or 0 leave the view untouched; this method only reads the control's
    /// schema and never writes to it.
    /// </summary>
    private void ApplyAttr(IDocumentEditView view, IKSControl control, int condResult, string attr1Name, string attr0Name, SizeF scalingFactor)
    {
        Attr? attr;
        if (condResult == 1)
        {
            string? itemVal;
            _ = control.Schema.Attributes.TryGetValue(attr1Name, out itemVal);
            attr = DocumentEditSchemaAdapter<DocumentSchemaIdentifier>.ExtractAttributes(itemVal, m_logger);
        }
        else if (condResult == 0)
        {
            string? itemVal;
            _ = control.Schema.Attributes.TryGetValue(attr0Name, out itemVal);
            attr = DocumentEditSchemaAdapter<DocumentSchemaIdentifier>.ExtractAttributes(itemVal, m_logger);
        }
        else
        {
            return;
        }
        if (attr?.Ctrl != null && attr.Ctrl.Length > 0)
        {
            var ctrlDict = GetAttributes(attr.Ctrl[0].Props, scalingFactor);
            view.ApplyControlAttributes(control.ObjectCode, ctrlDict);
        }
        if (attr?.Lbl != null && control.LabelControl != null)
        {
            var lblDict = GetAttributes(attr.Lbl.Props, scalingFactor);
            view.ApplyLabelAttributes(control.ObjectCode, lblDict);
        }
    }

    private SerializableDictionary<string, string> GetAttributes(Prop[] props, SizeF scalingFactor)
    {
        SerializableDictionary<string, string> attrDict = [];
        DocumentEditSchemaAdapter<DocumentSchemaIdentifier>.ParseAttributes(attrDict, props, m_logger);
        ScaleAttributes(attrDict, scalingFactor);
        return attrDict;
    }

    private static void ScaleAttributes(SerializableDictionary<string, string> attributes, SizeF scalingFactor)
    {
        // The keys are copied to a list first, so the loop walks a fixed snapshot while values are
        // replaced. Width and left go through ScaleX, and height and top go through ScaleY,
        // matched case-insensitively; every other key passes through unchanged.
        foreach (var attrKey in attributes.Keys.ToList())
        {
            var valueString = attributes[attrKey].Trim();

            if (attrKey.Equals("width", StringComparison.OrdinalIgnoreCase) ||
                attrKey.Equals("left", StringComparison.OrdinalIgnoreCase))
            {
                // A value such as " 120 " is trimmed to "120" before parsing. A value that is not
                // an integer makes int.Parse throw, which aborts the whole apply call.
                int value = int.Parse(valueString);
                attributes[attrKey] = ScalingUtils.ScaleX(value, scalingFactor).ToString();
            }
            else if (attrKey.Equals("height", StringComparison.OrdinalIgnoreCase) ||
                     attrKey.Equals("top", StringComparison.OrdinalIgnoreCase))
            {
                int value = int.Parse(valueString);
                attributes[attrKey] = ScalingUtils.ScaleY(value, scalingFactor).ToString();
            }
        }
    }
}
