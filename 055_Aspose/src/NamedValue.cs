/*
 * Wraps one string value. The parameterless constructor leaves it null, while the other
 * constructor and SetValue pass the value through ArgumentChecker.smethod_1 before storing it.
 */
using System;

internal sealed class NamedValue {
    // Fields
    private String value;

    // Constructors
    internal NamedValue() {
    }

    internal NamedValue(String value) {
        ArgumentChecker.smethod_1(value, "name");
        this.value = value;
    }

    // Methods
    internal String GetValue() {
        return this.value;
    }

    internal void SetValue(String value) {
        ArgumentChecker.smethod_1(value, "value");
        this.value = value;
    }
}
