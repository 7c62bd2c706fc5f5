/*
 * Keeps pages in a ShapeCollectionIndex and lets callers walk them through a non-generic
 * enumerator that wraps the index's own enumerator. The strict and readOnly flags are fixed at
 * construction, while label and mode can be changed later. Duplicate makes a shallow copy and then
 * gives it its own index, filled from this one's slots.
 */
using System.Collections;

internal sealed partial class Script : IEnumerable
{
    private readonly bool strict;

    private readonly bool readOnly;

    private string label;

    private CacheMode mode;

    /// <summary>
    /// Both flags default to false.
    /// </summary>
    internal Script() : this(false, false)
    {
    }

    /// <summary>
    /// The initializer runs before either constructor body, so every new Script starts with a fresh
    /// index.
    /// </summary>
    private ShapeCollectionIndex index = new ShapeCollectionIndex();

    internal Script(bool strict, bool readOnly)
    {
        this.strict = strict;
        this.readOnly = readOnly;
    }

    internal Script Duplicate()
    {
        Script duplicate = (Script) this.MemberwiseClone();
        // MemberwiseClone copies the index reference, so without this line the copy and the
        // original would share one index.
        duplicate.index = new ShapeCollectionIndex();
        foreach (CacheSlot slot in this.index.GetSlots())
        {
            duplicate.AddPage(slot.GetPage());
        }
        return duplicate;
    }

    public IEnumerator GetEnumerator()
    {
        return new Script.PageEnumerator(this);
    }

    internal int GetCount()
    {
        return this.index.GetCount();
    }

    internal bool GetStrict()
    {
        return strict;
    }

    internal bool GetReadOnly()
    {
        return readOnly;
    }

    internal string GetLabel()
    {
        return this.label;
    }

    internal void SetLabel(string value)
    {
        this.label = value;
    }

    internal CacheMode GetMode()
    {
        return this.mode;
    }

    internal void SetMode(CacheMode value)
    {
        this.mode = value;
    }

    private sealed class PageEnumerator : IEnumerator
    {
        private readonly ShapeCollectionIndex.ShapeCollectionEnumerator enumerator;

        public PageEnumerator(Script script)
        {
            // The index enumerator is taken once here; Reset rewinds it rather than taking a new
            // one.
            this.enumerator = script.index.GetEnumerator();
        }

        public bool MoveNext()
        {
            return enumerator.MoveNext();
        }

        public void Reset()
        {
            this.enumerator.Reset();
        }

        public object Current
        {
            get
            {
                return this.enumerator.GetCurrent();
            }
        }
    }
}
