/*
 * Builds ParameterSpec objects through one static entry point, choosing a private subclass by
 * which input is set: a held value, an element type or a flag value. Create forwards to one shared
 * instance, and each subclass overrides only the members its case needs.
 */
using System;

/// <summary>
/// for internal use
/// </summary>
internal sealed class DescriptorFactory
{
    private sealed class ValueDescriptor : ParameterSpec
    {
        private readonly object value;

        internal ValueDescriptor(Type type, object value)
            : base(type)
        {
            this.value = value;
        }

        public override object GetObject()
        {
            return value;
        }
    }

    private sealed class FlaggedDescriptor : ParameterSpec
    {
        private readonly object flagValue;

        internal FlaggedDescriptor(Type type, object flagValue)
            : base(type)
        {
            this.flagValue = flagValue;
        }

        internal override object GetFlagValue()
        {
            return flagValue;
        }

        internal override bool IsFlagged()
        {
            return true;
        }
    }

    private sealed class ElementDescriptor : ParameterSpec
    {
        private readonly TypeInfo elementInfo;

        internal override TypeInfo GetElementInfo()
        {
            return elementInfo;
        }

        internal override bool IsElement()
        {
            return true;
        }

        internal ElementDescriptor(Type type)
            : base(type)
        {
            // GetElementType returns null for types that are not arrays, pointers or by-ref types,
            // so TypeInfo then receives null.
            elementInfo = new TypeInfo(type.GetElementType());
        }
    }

    private static readonly DescriptorFactory instance = new DescriptorFactory();

    private DescriptorFactory()
    {
    }

    internal static ParameterSpec Create(System.Type type, object value, bool isElement, bool isFlagged, object flagValue)
    {
        return instance.CreateDescriptor(type, value, isElement, isFlagged, flagValue);
    }

    private ParameterSpec CreateDescriptor(System.Type type, object value, bool isElement, bool isFlagged, object flagValue)
    {
        // The checks run in a fixed order: a non-null value wins over both flags, and isElement
        // wins over isFlagged. With value null and both flags true, an ElementDescriptor is built
        // and flagValue is dropped.
        if (value != null)
            return new ValueDescriptor(type, value);

        if (isElement)
            return new ElementDescriptor(type);

        if (isFlagged)
            return new FlaggedDescriptor(type, flagValue);

        return new ParameterSpec(type);
    }
}
