/*
 * Records a name with an integer index and length; the name goes through ArgumentChecker.smethod_1
 * before it is stored.
 */
using System;

internal sealed class NamedSlot {
    // Fields
    private readonly String name;
    /// <summary>
    /// This is the only field with a setter, because name and length are readonly, so SetIndex is
    /// the one way to change an existing slot.
    /// </summary>
    private int index;
    private readonly int length;

    // Constructors
    internal NamedSlot(String name, int index, int length) {
        ArgumentChecker.smethod_1(name, "name");
        this.name = name;
        this.index = index;
        this.length = length;
    }

    // Methods
    internal String GetName() {
        return this.name;
    }

    internal int GetIndex() {
        return this.index;
    }

    internal void SetIndex(int value) {
        this.index = value;
    }

    internal int GetLength() {
        return this.length;
    }
}
