using System;
using System.Collections.Concurrent;
using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Core.Cache;

/// <summary>
/// Schemas and settings of objects kept in the memory of the web host for all sessions, with how
/// long they stay valid before the server is asked whether they changed.
/// </summary>
public static class StaticCache
{
    /// <summary>
    /// Seconds the settings of an object stay valid in memory.
    /// </summary>
    public static int SettingsMemoryExpiredSec { get; set; } = 600;

    /// <summary>
    /// Seconds the schemas of lists and documents stay valid in memory.
    /// </summary>
    public static int SchemaMemoryExpiredSec { get; set; } = 3600;

    /// <summary>
    /// When each key was last checked against the server.
    /// </summary>
    public static ConcurrentDictionary<string, DateTime> TimeCheck { get; } = new();

    /// <summary>
    /// Document (edit form) schemas by key.
    /// </summary>
    public static ConcurrentDictionary<string, DocumentEditSchemaOutcome> EditSchemaDictionary { get; } = new();

    /// <summary>
    /// Settings of objects by key.
    /// </summary>
    public static ConcurrentDictionary<string, DocumentSettingsOutcome> PropertyDictionary { get; } = new();

    /// <summary>
    /// Schemas of the lists read before, by list; cleared when the user settings change.
    /// </summary>
    public static ConcurrentDictionary<string, DocumentListSchemaOutcome> ListSchemaDictionary { get; } = new();
}
