/*
 * Evaluation error that records where in the expression text it occurred and appends a readable
 * line and column to its message. GetMessage derives the line and column from the character
 * position. The main constructor normalizes the reported length, and the other constructors funnel
 * into it, formatting their message first.
 */
#region using

using System;
using Allabex.DWH2.Dynamic.Core.Data;
using Allabex.DWH2.Dynamic.Core.Evaluation;
#endregion

namespace Allabex.DWH2.Evaluation
{
    internal class ExpressionException : EvaluationException
    {
        public int Position { get; private set; }

        public int Length { get; private set; }

        private static string GetMessage(int position, string exp)
        {
            // Without expression text, only the raw position is appended.
            if (string.IsNullOrEmpty(exp))
            {
                return string.Format(" Позиция: {0}.", position);
            }

            // The position is clamped to the end of the expression so Remove does not throw.
            if (position >= exp.Length)
            {
                position = exp.Length;
            }
            var arrayString = exp.Remove(position).Split('\n');

            var line = arrayString.Length;
            var offset = arrayString[arrayString.Length-1].Length;

            return string.Format(" Строка: {0}. Позиция: {1}.", line, offset);
        }

        /// <summary>
        /// Passes a null expression, so the message gets only the raw position.
        /// </summary>
        public ExpressionException(DynamicException e, int position, int length, string message)
            : this(e, position, length, null, message)
        {
        }

        public ExpressionException(Exception e, int position, int length, string exp, string message)
            : base(e, message + GetMessage(position, exp))
        {
            this.Position = position;
            // A negative length becomes -(length + Position); for example, position 5 and length
            // -8 give 3. Zero becomes 1, and a positive length is kept.
            this.Length = (length < 0) ? -(length + this.Position) : (length == 0) ? 1 : length;
        }

        public ExpressionException(int position, int length, string exp, string messageFormat, params object[] args)
            : this(null, position, length, exp, string.Format(messageFormat, args))
        {}

        public ExpressionException(Exception e, int position, int length, string exp, string messageFormat, params object[] args)
            : this(e, position, length, exp, string.Format(messageFormat, args))
        { }
    }
}
