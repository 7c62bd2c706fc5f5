/*
 * Declares NullableAttribute and NullableContextAttribute as internal types in
 * System.Runtime.CompilerServices. These are the attribute types the C# compiler emits to record
 * nullable reference annotations. All warnings are switched off for the rest of the file.
 */
#pragma warning disable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Event |
        AttributeTargets.Field |
        AttributeTargets.Parameter |
        AttributeTargets.Property |
        AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// Holds one flag per type position, in the order the compiler walks the type. A
        /// single-element array applies its flag to every position.
        /// </summary>
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte c)
        {
            NullableFlags = new byte[] { c };
        }

        public NullableAttribute(byte[] c)
        {
            NullableFlags = c;
        }
    }

    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Delegate |
        AttributeTargets.Interface |
        AttributeTargets.Method |
        AttributeTargets.Struct,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Holds the default flag for members inside the annotated scope that carry no
        /// NullableAttribute of their own.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte c)
        {
            Flag = c;
        }
    }
}
