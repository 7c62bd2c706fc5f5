/*
 * Declares two compiler-facing attributes, both marked Embedded, that carry nullability metadata
 * as bytes. One holds an array of flags for an annotated element, and the other holds a single
 * default flag for a containing type or method.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.CodeAnalysis;

namespace System.Runtime.CompilerServices
{
#pragma warning disable
    [EmbeddedAttribute]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// The single byte is wrapped in a one-element array, so both constructors store an array
        /// in NullableFlags.
        /// </summary>
        public NullableAttribute(byte c) => NullableFlags = new byte[] { c };

        /// <summary>
        /// Stores the caller's array reference as is, so later changes to that array show through
        /// NullableFlags.
        /// </summary>
        public NullableAttribute(byte[] c) => NullableFlags = c;
    }

    [EmbeddedAttribute]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        public NullableContextAttribute(byte c) => Flag = c;
    }
}
