using System;
using System.Collections;

internal sealed class CacheItem
{
    private string key;
    private string fileName;
    private string contentType;
    private byte[] data;
    private CachePriority priority = CachePriority.Normal;
    private int weight = 1;
    private EntryState state;
    private int hitCount;
    private int size;
    private CompressionMode2 compression;
    private bool isPinned;
    private bool isDirty;
    /// <summary>
    /// Child items for a composite entry; once this list holds any item, GetFileName,
    /// GetContentType and GetData return null instead of the stored values.
    /// </summary>
    private readonly ItemList2 items = new ItemList2();
    private ColorValue scope = ColorValue.class1017_141;
    private StorageKind storage = StorageKind.Memory;
    private int depth;

    internal string GetKey() => key;

    internal void SetKey(string value) => key = value;

    /// <summary>
    /// The stored name is kept but hidden whenever child items exist.
    /// </summary>
    internal string GetFileName() => this.HasItems() ? null : fileName;

    internal void SetFileName(string value)
    {
        // Names are trimmed only when CharacterClassifier.smethod_3 accepts the value; a
        // 300-character name it accepts keeps its first 255 characters, and other names are stored
        // at full length.
        if (CharacterClassifier.smethod_3(value) && value.Length > 255)
            value = value.Substring(0, 255);
        fileName = value;
    }

    internal string GetContentType() => this.HasItems() ? null : contentType;

    internal void SetContentType(string value) => contentType = value;

    internal byte[] GetData() => this.HasItems() ? null : data;

    /// <summary>
    /// Stores the bytes even when child items exist, so GetData stays null until the item list is
    /// empty, and the list has no removal method.
    /// </summary>
    internal void SetData(byte[] value)
    {
        data = value;
    }

    internal CachePriority GetPriority() => priority;

    internal void SetPriority(CachePriority value) => priority = value;

    internal int GetWeight() => weight;

    internal void SetWeight(int value) => weight = value;

    internal EntryState GetState() => state;

    internal void SetState(EntryState value) => state = value;

    internal int GetHitCount() => hitCount;

    internal void SetHitCount(int value) => hitCount = value;

    internal int GetSize() => size;

    internal void SetSize(int value) => size = value;

    internal CompressionMode2 GetCompression() => compression;

    internal void SetCompression(CompressionMode2 value) => compression = value;

    internal bool GetIsPinned() => isPinned;

    internal void SetIsPinned(bool value) => isPinned = value;

    internal bool GetIsDirty() => isDirty;

    internal void SetIsDirty(bool value) => isDirty = value;

    internal bool HasItems() => this.GetItems().GetCount() > 0;

    internal ItemList2 GetItems() => items;

    internal StorageKind GetStorage() => storage;

    internal void SetStorage(StorageKind value) => storage = value;

    internal ColorValue GetScope() => scope;

    internal void SetScope(ColorValue value) => scope = value;

    internal int GetDepth() => depth;

    internal void SetDepth(int value) => depth = value;

    /// <summary>
    /// Both conditions must hold; with the defaults (Memory storage, depth 0) a new item cannot
    /// persist until SetDepth gives a positive value.
    /// </summary>
    internal bool CanPersist() => this.storage != StorageKind.None && this.depth > 0;
}

/// <summary>
/// Typed wrapper over ArrayList. Add accepts only CacheItem, so the indexer's cast always succeeds.
/// </summary>
internal sealed class ItemList2 : IEnumerable
{
    private readonly ArrayList list = new ArrayList();

    internal int GetCount() => list.Count;

    /// <summary>
    /// An index outside 0 to GetCount() - 1 makes ArrayList throw ArgumentOutOfRangeException.
    /// </summary>
    internal CacheItem this[int index] => (CacheItem) list[index];

    public IEnumerator GetEnumerator() => list.GetEnumerator();

    internal void Add(CacheItem item) => list.Add(item);
}
