namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// This attribute is emitted by Roslyn to encode information about nullability annotations as metadata into IL.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Attribute constructor.
        /// </summary>
        /// <param name="b">Byte value of the attribute flag.</param>
        public NullableAttribute(byte b) => NullableFlags = new byte[] { b };

        /// <summary>
        /// Attribute constructor.
        /// </summary>
        /// <param name="b">Byte array of the attribute flag.</param>
        public NullableAttribute(byte[] b) => NullableFlags = b;
    };

    /// <summary>
    /// This attribute is emitted by Roslyn to encode information about nullability annotations as metadata into IL.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Attribute constructor.
        /// </summary>
        /// <param name="b">Byte value of the attribute flag.</param>
        public NullableContextAttribute(byte b) => Flag = b;
    };
}
