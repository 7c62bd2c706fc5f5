/*
 * Attribute that attaches an optional free-text note to a class, struct, enum, method or
 * interface. A target can carry at most one, and derived types do not inherit it.
 */
using System;

[CppNoteAttribute("Autoporter functionality. Not needed in C++."), PortingNoteAttribute("Autoporter functionality. Not needed in Java.")]
[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Method|AttributeTargets.Interface, AllowMultiple=false, Inherited=false)]
internal sealed class CautionNoteAttribute : Attribute
{
    private string note;

    /// <summary>
    /// Leaves Note null until the setter is used.
    /// </summary>
    public CautionNoteAttribute()
    {}

    public CautionNoteAttribute(string note)
    {
        this.note = note;
    }

    public string Note
    {
        get
        {
            return note;
        }
        set
        {
            note = value;
        }
    }
}
