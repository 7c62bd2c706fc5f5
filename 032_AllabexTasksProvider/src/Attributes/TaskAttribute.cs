using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Allabex.TasksProvider.Attributes;

/// <summary>
/// Attribute to mark custom task.
/// </summary>
[Serializable]
[AttributeUsage(AttributeTargets.Method)]
public class TaskAttribute : Attribute
{
    // can be name of local string property in Resource class specified by ResourceType
    private string m_name;

    // can be name of local string property in Resource class specified by ResourceType
    private string m_description;

    /// <summary>
    /// Uniq identifier.
    /// </summary>
    public string ID { get; private set; }

    /// <summary>
    /// Short name.
    /// </summary>
    public string Name
    {
        get => m_name;
        // The stored value is already resolved, so the getter returns the looked-up text and the
        // original resource key is not kept.
        private set => m_name = GetResourceLookup(value);
    }

    /// <summary>
    /// Description.
    /// </summary>
    public string Description
    {
        get => m_description;
        // Same as Name: the resource key is resolved once here, in the constructor, and not on
        // each read.
        private set => m_description = GetResourceLookup(value);
    }

    /// <summary>
    /// Type of resource.<br/>
    /// Return null if not set.<br/>
    /// See also <seealso cref="GetResourceLookup(string)"/>
    /// </summary>
    public Type ResourceType { get; protected set; }

    /// <summary>
    /// Current method invoke can be reentrant
    /// </summary>
    public bool IsReentrant { get; private set; }

    /// <summary>
    /// Should task assembly be loaded to task masterdatabase
    /// </summary>
    public bool SupportMasterDataBase { get; private set; }

    /// <summary>
    /// Set of custom aliases.
    /// </summary>
    public string[] Aliases { get; private set; }

    /// <summary>
    /// Create instance and set required values
    /// </summary>
    /// <param name="id"></param>
    /// <param name="aliases"></param>
    public TaskAttribute(string id, params string[] aliases) : this(id, null, null, false, aliases)
    { }

    /// <summary>
    /// Create instance and set required values
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    /// <param name="description"></param>
    /// <param name="isReentrant"></param>
    /// <param name="aliases"></param>
    public TaskAttribute(string id, string name, string description, bool isReentrant, params string[] aliases) : this(id, null, name, description, isReentrant, false, aliases)
    { }

    /// <summary>
    /// Create instance and set required values
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    /// <param name="description"></param>
    /// <param name="isReentrant"></param>
    /// <param name="supportMasterDataBase"></param>
    /// <param name="aliases"></param>
    public TaskAttribute(string id, string name, string description, bool isReentrant, bool supportMasterDataBase, params string[] aliases) : this(id, null, name, description, isReentrant, supportMasterDataBase, aliases)
    { }

    /// <summary>
    /// Create instance and set required values
    /// </summary>
    /// <param name="id"></param>
    /// <param name="resourceType"></param>
    /// <param name="name">Short name</param>
    /// <param name="description"></param>
    /// <param name="isReentrant"></param>
    /// <param name="supportMasterDataBase"></param>
    /// <param name="aliases"></param>
    public TaskAttribute(string id, Type resourceType, string name, string description, bool isReentrant, bool supportMasterDataBase, params string[] aliases)
    {
        ID = id;
        // ResourceType must be assigned before Name and Description, because their setters resolve
        // through GetResourceLookup, which reads ResourceType; moving this line lower would store
        // the raw keys instead of the localized text.
        ResourceType = resourceType;
        Name = name;
        Description = description;
        IsReentrant = isReentrant;
        SupportMasterDataBase = supportMasterDataBase;
        Aliases = aliases;
    }

    /// <summary>
    /// Lookup resource
    /// </summary>
    /// <param name="resourceName"></param>
    /// <returns>Return string resource founded by name or return name</returns>
    public string GetResourceLookup(string resourceName)
    {
        if (ResourceType != null && resourceName != null)
        {
            // Only static properties are considered, public or not, since the value is read with a
            // null instance below.
            PropertyInfo property = ResourceType.GetProperty(resourceName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            // A missing or non-string property falls through, and the name itself is returned as
            // plain text.
            if (property != null && property.PropertyType == typeof(string))
            {
                // If the resource property returns null, the Name or Description becomes null,
                // even though a key was given.
                return (string)property.GetValue(null, null);
            }
        }
        return resourceName;
    }

    public override bool Equals(object obj)
    {
        // Equality uses only ID, compared ordinally and case-sensitively; two attributes with
        // different names or aliases but the same ID are equal.
        return obj is TaskAttribute _o && string.Equals(_o.ID, ID);
    }
    public override int GetHashCode()
    {
        // Null and empty IDs both hash to 0, which stays consistent with Equals because unequal
        // IDs may share a hash.
        if (string.IsNullOrEmpty(ID))
        {
            return 0;
        }
        return ID.GetHashCode();
    }
}
