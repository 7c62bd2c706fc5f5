/*
 * Builds, by reflection, dictionaries that describe report layout settings classes.
 * MaketDescriptions chooses what to build from the variant's MaketMode. Mode 0 with isMaket fills
 * the attribute descriptions and the property tree, mode 1 fills only the MaketListProperty filter
 * description, and any other case leaves all three dictionaries empty. BuildDescriptions turns
 * each property's attributes into name-to-value maps, resolves localized ones through one
 * ResourceManager, and queues generic converter arguments for a second pass. BuildTree and
 * GetDescription map property types recursively, then overwrite entries with default values read
 * from a fresh instance.
 */
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using Allabex.Core.DomainObjects.Report;
using Allabex.Reports.DomainObjects.Report;
using Allabex.Utilities;

namespace Allabex.WebNext.Reports.Utils;

public static class MaketUtils
{
    public class MaketDescriptions
    {
        /// <summary>
        /// Nested by type name, then property name, then attribute name without its Attribute
        /// suffix, holding the attribute's first argument as text.
        /// </summary>
        public Dictionary<string, Dictionary<string, Dictionary<string, string>>> MaketSettingsDescription { get; }
        public Dictionary<string, object> MaketSettingsTree { get; }

        /// <summary>
        /// Holds the MaketListProperty entry of a BuildDescriptions result: property name to
        /// attribute name to value.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> FilterSettingsDescription { get; }

        public MaketDescriptions()
        {
            MaketSettingsDescription = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            MaketSettingsTree = new Dictionary<string, object>();
            FilterSettingsDescription = new Dictionary<string, Dictionary<string, string>>();
        }

        public MaketDescriptions(MaketSettingsOutcome repMaketSettingsOutcome, bool isMaket)
        {
            MaketSettingsDescription = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            MaketSettingsTree = new Dictionary<string, object>();
            FilterSettingsDescription = new Dictionary<string, Dictionary<string, string>>();

            // A null ReportObjectStruct or Variant makes the comparison false. isMaket with mode 1
            // falls through to the filter branch, while mode 0 without isMaket builds nothing.
            if (isMaket && repMaketSettingsOutcome.ReportObjectStruct?.Variant?.MaketMode == 0)
            {
                List<Type> maketDescriptionTypes = new()
                {
                    typeof(BaseGroupByRowProperty), typeof(BaseGroupByColumnProperty),
                    typeof(BaseGroupByListProperty), typeof(BaseSortProperty),
                    typeof(BaseTotalProperty), typeof(BaseVariantProperty),
                    typeof(BaseColumnProperty), typeof(BaseColumnProperty2),
                    typeof(BaseColumnProperty3), typeof(BaseCalcColumnProperty),
                    typeof(BaseNastrProperty), typeof(BaseCalcColumnSQLProperty),
                    typeof(BaseNastrPeriodProperty), typeof(BaseOtborProperty),
                    typeof(BaseCalcColumnItemProperty), typeof(BaseDiagramProperty),
                    typeof(MaketElementProperty), typeof(MaketECorrectionProperty)
                };

                MaketSettingsDescription = BuildDescriptions(maketDescriptionTypes);
                maketDescriptionTypes = new()
                {
                    typeof(ReportObjectColumn), typeof(ReportObjectColumnField),
                    typeof(ReportObjectSortField), typeof(ReportObjectGroupSheet),
                    typeof(ReportObjectGroupColumn), typeof(ReportObjectGroupRow),
                    typeof(ReportObjectFieldCorrection), typeof(ReportObjectDiagram)
                };

                MaketSettingsTree = BuildTree(maketDescriptionTypes);
                return;
            }

            if (repMaketSettingsOutcome.ReportObjectStruct?.Variant?.MaketMode == 1)
            {
                List<Type> filterDescriptionTypes = new()
                {
                    typeof(MaketListProperty)
                };

                // This key always exists, because BuildDescriptions adds an entry for each input
                // type under its Type.Name.
                FilterSettingsDescription = BuildDescriptions(filterDescriptionTypes)["MaketListProperty"];
            }

        }
    }
    /// <summary>
    /// Two input types with the same Name, or a queued generic argument whose name matches an input
    /// type, make Dictionary.Add throw ArgumentException.
    /// </summary>
    public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> BuildDescriptions(List<Type> descriptionTypes)
    {
        var result = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        List<Type> genericItems = new();

        ResourceManager? dataReportLocalizator = null;

        foreach (var descriptionType in descriptionTypes)
        {
            // The ResourceManager is created from the first type's assembly and reused, so every
            // lookup, including those in the second pass, reads that assembly's
            // LocalizableResources.
            dataReportLocalizator ??= new ResourceManager("Allabex.Reports.DomainObjects.LocalizableResources", descriptionType.Assembly);

            result.Add(descriptionType.Name, new Dictionary<string, Dictionary<string, string>>());

            foreach (var item in descriptionType.GetProperties())
            {
                var browsableAttr = Attribute.GetCustomAttribute(item, typeof(BrowsableAttribute)) as BrowsableAttribute;
                // Only an explicit Browsable(false) hides a property. Properties without
                // attributes still get an empty entry.
                if (browsableAttr != null && !browsableAttr.Browsable)
                    continue;

                result[descriptionType.Name].Add(item.Name, []);
                foreach (var attributeData in item.GetCustomAttributesData())
                {
                    if (attributeData.ConstructorArguments.Count <= 0)
                        continue;

                    object? constructorArg = attributeData.ConstructorArguments[0].Value;
                    if (constructorArg is Type value)
                    {
                        // A converter over a generic type, such as typeof(Foo<Bar>), is stored as
                        // "Foo`1_Bar", because Type.Name keeps the arity suffix, and Bar is queued
                        // for the second pass.
                        if (attributeData.AttributeType == typeof(TypeConverterAttribute) && value.IsGenericType && value.GenericTypeArguments.Length != 0)
                        {
                            if (!genericItems.Contains(value.GenericTypeArguments[0]))
                                genericItems.Add(value.GenericTypeArguments[0]);

                            constructorArg = value.Name + "_" + value.GenericTypeArguments[0].Name;
                        }
                        else
                        {
                            constructorArg = value.Name;
                        }
                    }
                    else if (attributeData.AttributeType == typeof(MinMaxAttribute))
                    {
                        // For MinMax, every constructor argument is kept rather than only the
                        // first, and they are passed with ',' to the ToString extension.
                        constructorArg = attributeData.ConstructorArguments
                            .Select(a => a.Value)
                            .ToString(',');
                    }

                    if (!result[descriptionType.Name].ContainsKey(item.Name))
                        result[descriptionType.Name].Add(item.Name, null!);

                    string attributeName = attributeData.AttributeType.Name;

                    // The Localized prefix is stripped and the argument is used as a resource key.
                    // LocalizedDescriptionAttribute("Key") therefore becomes Description holding
                    // the resource text, or null if ResourceManager finds no such key.
                    if (attributeData.AttributeType.Name.StartsWith("Localized") && constructorArg != null)
                    {
                        attributeName = attributeName.Replace("Localized", "");

                        constructorArg = dataReportLocalizator.GetString(constructorArg.ToString()!);
                    }

                    // Two attributes on one property that reduce to the same name, such as
                    // Description and LocalizedDescription, make this Add throw ArgumentException.
                    result[descriptionType.Name][item.Name].Add(attributeName.Replace("Attribute", ""), constructorArg?.ToString()!);
                }
            }
        }

        // In the second pass, every member of a queued type (fields, properties, methods) that
        // carries a Description or LocalizedDescription attribute gets its own entry.
        foreach (var genericItem in genericItems)
        {
            result.Add(genericItem.Name, new Dictionary<string, Dictionary<string, string>>());

            foreach (var memberInfo in genericItem.GetMembers())
            {
                foreach (var attributeData in memberInfo.GetCustomAttributesData())
                {
                    bool isLocalized = attributeData.AttributeType == typeof(LocalizedDescriptionAttribute);
                    bool isDescription = attributeData.AttributeType == typeof(DescriptionAttribute);
                    if (!isLocalized && !isDescription)
                        continue;

                    if (!result[genericItem.Name].ContainsKey(memberInfo.Name))
                    {
                        result[genericItem.Name].Add(memberInfo.Name, []);
                    }

                    if (attributeData.ConstructorArguments.Count <= 0)
                        continue;

                    object? constructorArg = attributeData.ConstructorArguments[0].Value;

                    if (constructorArg != null && dataReportLocalizator != null)
                    {
                        result[genericItem.Name][memberInfo.Name].Add(
                            "Description",
                            (isLocalized
                                ? dataReportLocalizator.GetString(constructorArg.ToString()!)
                                : constructorArg.ToString())!);
                    }
                    // Value holds the enum member's integer, so a member declared as 2 gives "2".
                    // It is added once for each matching attribute, so a member carrying both
                    // attributes hits a duplicate key. An enum whose underlying type is not int
                    // fails the unboxing cast.
                    if (genericItem.IsEnum)
                        result[genericItem.Name][memberInfo.Name].Add("Value", ((int)Enum.Parse(genericItem, memberInfo.Name)).ToString());
                }

            }
        }

        return result;
    }

    private static Dictionary<string, object> BuildTree(List<Type> descriptionTypes)
    {
        Dictionary<string, object> result = new();

        foreach (var descriptionType in descriptionTypes)
        {
            var desc = GetDescription(descriptionType);
            result.Add(descriptionType.Name, desc);
        }

        return result;
    }

    /// <summary>
    /// Returns a Dictionary&lt;string, object&gt; that maps each property name either to a nested
    /// map, for generic or non-sealed class types, or to the type's Name.
    /// </summary>
    private static object GetDescription(Type type)
    {
        var dict = new Dictionary<string, object>();
        try
        {
            foreach (var prop in type.GetProperties())
            {
                try
                {
                    object description;
                    // A List<Foo> property is described by Foo. string is sealed and value types
                    // are not classes, so both end up as their Name, such as "String" or "Int32".
                    if (prop.PropertyType.IsGenericType && prop.PropertyType.GenericTypeArguments.Length != 0)
                    {
                        description = GetDescription(prop.PropertyType.GenericTypeArguments[0]);
                    }
                    else if (prop.PropertyType.IsClass && !prop.PropertyType.IsSealed)
                    {
                        description = GetDescription(prop.PropertyType);
                    }
                    else
                    {
                        description = prop.PropertyType.Name;
                    }

                    dict.Add(prop.Name, description);
                }
                catch
                {
                    // Ignored
                }
            }

            Dictionary<string, object> displayNameDict = new();
            // Creating the instance needs a parameterless constructor. If creation or any getter
            // throws, the outer catch returns the structural map without any default-value
            // overrides.
            object obj = Activator.CreateInstance(type)!;
            foreach (var key in dict.Keys)
            {
                var property = type.GetProperty(key);
                if (property == null)
                    continue;

                // Non-null defaults replace the structural entry. An int property therefore shows
                // 0 instead of "Int32", a string left null keeps "String", and an initialized
                // nested object replaces its nested map.
                object? displayName = property.GetValue(obj);
                if (displayName != null)
                    displayNameDict.Add(key, displayName);
            }

            if (displayNameDict.Count > 0)
            {
                foreach (var key in displayNameDict.Keys)
                {
                    dict[key] = displayNameDict[key];
                }
            }
        }
        catch
        {
            // Ignored
        }

        return dict;
    }
}
