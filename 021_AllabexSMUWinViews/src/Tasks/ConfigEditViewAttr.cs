/*
 * Applies conditional display attributes to the controls of a document edit view when the
 * SMU.ConfigEditViewAttr macro step runs. Execute reads its arguments once, then walks the view's
 * linear controls. For each one it first applies any conditional attribute blocks stored as XML on
 * the control. It then works out a 0/1 result from either a condition expression or a list of
 * values, and applies the attribute set named by attr1 or attr0. Every path ends in the string
 * overload of ApplyAttr. That overload parses the attribute XML, turns a "format" property into an
 * input mask, scales position and size values by one screen scaling factor, and passes control and
 * label properties to the view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.Serialization;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.WinViews.UI;
using Allabex.SMU.DomainControllers.Utils;
using Allabex.SMU.DomainModels.Extensions;
using Allabex.SMU.Views.Extensions;
using Allabex.SMU.WinViews.Extensions;

namespace Allabex.SMU.WinViews.Tasks
{
    /// <summary>
    /// Stateless, so each macro run starts from its own arguments and the current view.
    /// </summary>
    public static class ConfigEditViewAttr
    {
        [DumbMacro]
        [Task("SMU.ConfigEditViewAttr")]
        public static void Execute(MacroSequence macro)
        {
            var condVal = macro.TryGetStringArgument("X_CONDVAL"); //значение для сравнения
            var condFld = macro.TryGetStringArgument("X_CONDEXISTSFLD"); //поле, котроое необходимо искать в макросе
            var condAttrName = macro.TryGetStringArgument("X_CONDATTRNAME"); //свойство на полях для проверки наличия значения
            var condExprAttrName = macro.TryGetStringArgument("X_CONDEXPRATTRNAME"); //свойство на полях, чтобы получить выражение для проверки условия
            var attr0 = macro.TryGetStringArgument("X_ATTR0NAME"); //атрибуты для полей, котоыре не прошли проверку
            var attr1 = macro.TryGetStringArgument("X_ATTR1NAME"); //атрибуты для полей, котоыре прошли проверку
            var cfgAttrsName = macro.TryGetStringArgument("X_CFGATTRSNAME"); //свойство на полях с набором атрибутов по условиям
            // All arguments must be read into locals before this call, because Execute reads none
            // of them from the macro afterwards.
            macro.ClearMacroArguments();

            var docEditView = macro.DocumentOutcomeInfo.View<DocumentEditView>();
            var controls = docEditView?.GetKSLinearControlsCollection();
            // With no edit view or no control collection, nothing is changed.
            if (controls == null)
                return;

            var dataSet = macro.DocumentOutcomeInfo.Data();
            // Computed once and reused for every control and label, so all sizes in one run share
            // the same factor.
            var scalingFactor = ControlUtils.GetScalingFactor();

            foreach (var control in controls)
            {
                if (!(control is IKSControl ksControl))
                {
                    continue;
                }

                // Controls named TABCONTROL are never restyled.
                if (ksControl.Name == "TABCONTROL")
                {
                    continue;
                }

                var attributes = ksControl.Schema?.Attributes;
                if (attributes == null)
                {
                    continue;
                }

                // The conditional blocks are applied on their own and run even when the later
                // condition branches skip the control.
                if (cfgAttrsName != null && attributes.ContainsKey(cfgAttrsName))
                {
                    var cfgAttrs = attributes[cfgAttrsName];
                    CfgAttrs(macro, docEditView, ksControl, cfgAttrs, scalingFactor);
                }

                // Stays 0 when the condition expression is absent and the value list matches
                // nothing, which selects attr0.
                var condResult = 0;
                if (condExprAttrName != null && attributes.ContainsKey(condExprAttrName))
                {
                    var ce = attributes[condExprAttrName];
                    // ParseCondition returns false only for an empty expression, and then the
                    // control is skipped. A -1 result still reaches ApplyAttr, which then applies
                    // nothing.
                    if (!ParseCondition(macro, ksControl, ce, out condResult))
                    {
                        continue;
                    }
                }
                else if (condAttrName != null && attributes.ContainsKey(condAttrName))
                {
                    // The split does not trim, so "A, B" yields " B", which will not match "B".
                    // Comparison ignores case: list "A,B" with value "b" gives 1.
                    var conditionValues = attributes[condAttrName].Split(',');

                    // Without a field path, the list is compared with the fixed X_CONDVAL value. A
                    // null value matches no entry and gives 0.
                    if (string.IsNullOrWhiteSpace(condFld))
                        condResult = CheckConditionValues(conditionValues, condVal);
                    else
                    {
                        // The field path must have exactly two dot-separated parts, table then
                        // field. Anything else skips the control.
                        var splitted = condFld.Split('.');
                        if (splitted.Length != 2)
                            continue;
                        var masterTableIndex = MacroUtils.GetTableIndex(splitted[0]);
                        var propGridField = splitted[1];
                        // A missing data set or an index beyond the table count skips the control
                        // instead of throwing.
                        if (dataSet == null || dataSet.Tables.Count <= masterTableIndex)
                            continue;
                        var masterTable = dataSet.Tables[masterTableIndex];
                        if (masterTable == null)
                            continue;

                        // Any single row whose field value is in the list gives 1. An empty table
                        // leaves the result at 0.
                        foreach (var row in masterTable.Rows.Cast<DataRow>())
                        {
                            var val = MacroUtils.GetStringValue(row, propGridField);
                            condResult = CheckConditionValues(conditionValues, val);
                            if (condResult == 1)
                                break;
                        }
                    }
                }
                else
                {
                    continue;
                }
                // 1 applies the attributes named by attr1, and 0 applies those named by attr0.
                ApplyAttr(docEditView, ksControl, condResult, attr1, attr0, scalingFactor);
            }
        }

        /// <summary>
        /// Returns 1 when any list entry equals the value, using current-culture case-insensitive
        /// comparison, and 0 otherwise.
        /// </summary>
        private static int CheckConditionValues(string[] conditionValues, string value)
        {
            return CollectionUtils.Contains(conditionValues, sv => string.Equals(sv, value, StringComparison.CurrentCultureIgnoreCase)) ? 1 : 0;
        }

        /// <summary>
        /// Returns false only when the expression is empty after KSSmartCast. An invalid expression
        /// shows an error but still returns true with result -1, which callers turn into "apply
        /// nothing".
        /// </summary>
        private static bool ParseCondition(MacroSequence macro, IKSControl control, string conditionString, out int conditionResult)
        {
            var condExpr = MacroUtils.KSSmartCast(conditionString);
            if (string.IsNullOrWhiteSpace(condExpr))
            {
                conditionResult = -1;
                return false;
            }
            conditionResult = LogicalAnalizer.ParseConditionEx(condExpr, macro);
            if (conditionResult == -1)
            {
                ErrorHelper.ShowError($"Ошибка в макросе SMU.ConfigEditViewAttr: Неверно задано условие для элемента {control.Name} ({control.ObjectCode}).");
            }
            return true;
        }

        /// <summary>
        /// RegexReplace first rewrites element and attribute names to the casing the serializer
        /// expects. For example, "&lt;cfgattrs&gt;&lt;cfgattr condexpr=...&gt;" becomes
        /// "&lt;CfgAttrs&gt;&lt;CfgAttr CondExpr=...&gt;". Each entry is then evaluated and applied
        /// in document order.
        /// </summary>
        private static void CfgAttrs(MacroSequence macro, IDocumentEditView view, IKSControl control, string cfgAttrs, SizeF scalingFactor)
        {
            cfgAttrs = RegexReplace(cfgAttrs, "CfgAttr", "CfgAttrs", "CondExpr");
            var attrs = cfgAttrs.XmlDeserialize<CfgAttrs>();
            if (attrs?.Attrs == null || attrs.Attrs.Length == 0)
                return;

            foreach(var attr in attrs.Attrs)
            {
                CfgAttrs(macro, view, control, attr, scalingFactor);
            }
        }

        /// <summary>
        /// Each string is used as a case-insensitive pattern and replaced by its own spelling,
        /// which only normalises case. Replacing "CfgAttr" also fixes the prefixes of "CfgAttrs",
        /// "CfgAttr1" and "CfgAttr0".
        /// </summary>
        private static string RegexReplace(string input, params string[] strings)
        {
            if (string.IsNullOrWhiteSpace(input) || strings == null || strings.Length == 0)
                return input;

            foreach(var str in strings)
            {
                // The pattern is a regular expression, so strings with regex metacharacters would
                // not be matched literally.
                input = Regex.Replace(input, str, str, RegexOptions.IgnoreCase);
            }

            return input;
        }

        /// <summary>
        /// Result 1 picks the CfgAttr1 element and 0 picks CfgAttr0. InnerXml drops the wrapper
        /// element, so only its content reaches the attribute parser.
        /// </summary>
        private static void CfgAttrs(MacroSequence macro, IDocumentEditView view, IKSControl control, CfgAttr attr, SizeF scalingFactor)
        {
            if (string.IsNullOrWhiteSpace(attr.CondExpr))
                return;

            if (!ParseCondition(macro, control, attr.CondExpr, out int conditionResult))
                return;

            var attrCfg = ByConditionResult(conditionResult, attr.Attr1, attr.Attr0);
            var attrXml = attrCfg?.InnerXml;

            ApplyAttr(view, control, attrXml, scalingFactor);
        }

        /// <summary>
        /// Maps the 0/1 result to an attribute name, then reads that attribute's text from the
        /// control's schema.
        /// </summary>
        private static void ApplyAttr(IDocumentEditView view, IKSControl control, int conditionResult, string attr1Name, string attr0Name, SizeF scalingFactor)
        {
            Debug.Assert(view != null);
            Debug.Assert(control != null);

            var attrName = ByConditionResult(conditionResult, attr1Name, attr0Name);
            var attrString = GetAttrString(control, attrName);

            // Устанавливаем аттрибуты
            ApplyAttr(view, control, attrString, scalingFactor);

        }

        /// <summary>
        /// Returns null for a blank name or a missing key. It assumes control.Schema is non-null,
        /// which Execute has already checked.
        /// </summary>
        private static string GetAttrString(IKSControl control, string attrName)
        {
            if (string.IsNullOrWhiteSpace(attrName))
                return null;
            var attributes = control.Schema.Attributes;
            if (!attributes.ContainsKey(attrName))
                return null;
            return attributes[attrName];
        }

        /// <summary>
        /// Anything other than 0 or 1, including the -1 error result, yields null, so no attributes
        /// are applied.
        /// </summary>
        private static T ByConditionResult<T>(int conditionResult, T value1, T value0) where T: class
        {
            switch (conditionResult)
            {
                case 0:
                    return value0;
                case 1:
                    return value1;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only the first control entry of the parsed set is used. Label properties are applied
        /// only when the control actually has a label.
        /// </summary>
        private static void ApplyAttr(IDocumentEditView view, IKSControl control, string attrString, SizeF scalingFactor)
        {
            if (string.IsNullOrWhiteSpace(attrString))
                return;
          
            var ws = DocumentEditSchemaAdapter.ExtractAttributes(attrString);
            if (ws?.Ctrl != null && ws.Ctrl.Length > 0)
            {
                var attrs = GetAttributes(ws.Ctrl[0].Props, scalingFactor);

                // The mask is taken out before the count check, so a set holding only "format"
                // sets the mask without calling ApplyControlAttributes.
                if (HasInputMask(attrs, out var inputMask))
                {
                    WinViewTasks.SetInputMask(view, control, inputMask);
                }

                if (attrs.Count > 0)
                    view.ApplyControlAttributes(control.ObjectCode, attrs);
            }

            if (ws?.Lbl != null && control.LabelControl != null)
            {
                var labelAttrs = GetAttributes(ws.Lbl.Props, scalingFactor);
                if (labelAttrs.Count > 0)
                    view.ApplyLabelAttributes(control.ObjectCode, labelAttrs);
            }
        }

        /// <summary>
        /// Removes "format" from the dictionary it is given. The dictionary comes from
        /// GetAttributes with an ordinal ignore-case comparer, so "Format" matches too.
        /// </summary>
        private static bool HasInputMask(SerializableDictionary<string, string> attributes, out string inputMask)
        {
            if (attributes.ContainsKey("format"))
            {
                inputMask = attributes["format"];
                attributes.Remove("format");
                return true;
            }
            inputMask = null;
            return false;
        }

        /// <summary>
        /// Builds a case-insensitive dictionary from the prop list, with position and size values
        /// already scaled.
        /// </summary>
        private static SerializableDictionary<string, string> GetAttributes(prop[] props, SizeF scalingFactor)
        {
            var attrs = new SerializableDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            DocumentEditSchemaAdapter.ParseAttributes(attrs, props);
            ScaleAttributes(attrs, scalingFactor);
            return attrs;
        }

        private static void ScaleAttributes(SerializableDictionary<string, string> attributes, SizeF scalingFactor)
        {
            // Keys are copied to a list because values are replaced during the loop. A non-integer
            // value for these four keys makes int.Parse throw.
            foreach (var key in attributes.Keys.ToList())
            {
                var attrVal = attributes[key].Trim();
                if ("width".Equals(key, StringComparison.OrdinalIgnoreCase)
                    || "left".Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    var val = int.Parse(attrVal);
                    attributes[key] = ControlUtils.ScaleX(val, scalingFactor).ToString();
                }
                else if ("height".Equals(key, StringComparison.OrdinalIgnoreCase)
                    || "top".Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    var val = int.Parse(attrVal);
                    attributes[key] = ControlUtils.ScaleY(val, scalingFactor).ToString();
                }
            }
        }
    }

    /// <summary>
    /// XML root element CfgAttrs, holding zero or more CfgAttr children in Attrs.
    /// </summary>
    [Serializable]
    [GenerateXmlSerializer]
    [XmlType(AnonymousType = true)]
    [XmlRoot("CfgAttrs", IsNullable = false)]
    public class CfgAttrs
    {
        [XmlElement(ElementName = "CfgAttr")]
        public CfgAttr[] Attrs { get; set; }

        public override string ToString()
        {
            return $"AttrsCount: {Attrs.Length}";
        }
    }

    /// <summary>
    /// One conditional entry, shaped like &lt;CfgAttr
    /// CondExpr="..."&gt;&lt;CfgAttr1&gt;...&lt;/CfgAttr1&gt;&lt;CfgAttr0&gt;...&lt;/CfgAttr0&gt;&lt;/CfgAttr&gt;.
    /// The two children are kept as raw XmlElement, so their inner attribute XML is not
    /// deserialized here.
    /// </summary>
    [Serializable]
    [GenerateXmlSerializer]
    [XmlType(AnonymousType = true)]
    [XmlRoot(IsNullable = true)]
    public class CfgAttr
    {
        [XmlAnyElement("CfgAttr1")]
        public XmlElement Attr1 { get; set; }

        [XmlAnyElement("CfgAttr0")]
        public XmlElement Attr0 { get; set; }

        [XmlAttribute("CondExpr")]
        public string CondExpr { get; set; }

        public override string ToString()
        {
            return $"CondExpr: {CondExpr}";
        }
    }
}
