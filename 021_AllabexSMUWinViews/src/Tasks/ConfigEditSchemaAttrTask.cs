/*
 * Applies one of two alternative attribute sets to a control schema. An integer condition result
 * picks which named schema attribute to read, and that attribute's text is turned into an Attr.
 * Its control and label property lists are then parsed into string dictionaries, which overwrite
 * matching entries in the schema's own attribute maps. Both maps are changed in place, so later
 * readers of the same schema see the new values.
 */
using Allabex.Core.DomainModels.Utils;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Tasks;
using Allabex.Utilities.Serialization;
using Microsoft.Extensions.Logging;

namespace Allabex.SMU.WinViews.Tasks;

public class ConfigEditSchemaAttrTask : IHaveTasks
{
    private readonly LogicalAnalyzer m_logicalAnalyzer;

    private readonly ILogger m_logger;

    public ConfigEditSchemaAttrTask(LogicalAnalyzer logicalAnalyzer, ILoggerFactory loggerFactory)
    {
        m_logicalAnalyzer = logicalAnalyzer;
        m_logger = loggerFactory.CreateLogger<ConfigEditSchemaAttrTask>();
    }

    /// <summary>
    /// Only results 1 and 0 select a set; any other result returns before anything changes. Keys
    /// already present are overwritten, and keys absent from the parsed props keep their old
    /// values.
    /// </summary>
    private void ApplyAttr(ControlSchema2 control, int condResult, string attr1Name, string attr0Name)
    {
        Attr? attr;
        if (condResult == 1)
        {
            string? itemVal;
            _ = control.Attributes.TryGetValue(attr1Name, out itemVal);
            attr = DocumentEditSchemaAdapter<DocumentSchemaIdentifier>.ExtractAttributes(itemVal, m_logger);
        }
        else if (condResult == 0)
        {
            string? itemVal;
            _ = control.Attributes.TryGetValue(attr0Name, out itemVal);
            attr = DocumentEditSchemaAdapter<DocumentSchemaIdentifier>.ExtractAttributes(itemVal, m_logger);
        }
        else
        {
            return;
        }
        // Only the first Ctrl entry is applied; any later entries are ignored.
        if (attr?.Ctrl != null && attr.Ctrl.Length > 0)
        {
            var ctrlDict = new SerializableDictionary<string, string>();
            DocumentEditSchemaAdapter<DocumentSchemaIdentifier>.ParseAttributes(ctrlDict, attr.Ctrl[0].Props, m_logger);
            foreach (var kvp in ctrlDict) control.Attributes[kvp.Key] = kvp.Value;
        }
        if (attr?.Lbl != null)
        {
            var lblDict = new SerializableDictionary<string, string>();
            DocumentEditSchemaAdapter<DocumentSchemaIdentifier>.ParseAttributes(lblDict, attr.Lbl.Props, m_logger);
            if (control.LabelAttributes != null)
            {
                foreach (var kvp in lblDict) control.LabelAttributes[kvp.Key] = kvp.Value;
            }
        }
    }
}
