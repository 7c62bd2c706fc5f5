using System.Text;

namespace Allabex.Core.Extensions
{
    /// <summary>
    /// Writing formatted lines to a <see cref="StringBuilder"/>.
    /// </summary>
    public static class StringBuilderExtensions
    {
        /// <summary>Appends <paramref name="format"/> filled with <paramref name="args"/>, then a line break.</summary>
        public static StringBuilder AppendFormatLine(this StringBuilder builder, string format, params object[] args)
        {
            return builder.AppendFormat(format, args).AppendLine();
        }
    }
}
