/*
 * Provides a base for custom XPath extension functions and two of them, matches and ends-with,
 * each taking two string arguments and returning a boolean. The base adds FunctionName so a
 * context can bind the function to its XPath name, and a helper that turns an invocation argument
 * into a string. Each Invoke checks the argument count, converts both arguments with that helper,
 * and then applies Regex.IsMatch or String.EndsWith.
 */
using System;
using System.Linq;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text.RegularExpressions;

namespace Allabex.SMU.ROI.Utils.XsltContextEx
{
    public abstract class XsltContextFunction : IXsltContextFunction
    {
        /// <summary>
        /// Name of the Function.  Used to bind the extension
        /// object to a function name in an XPath expression.
        /// </summary>
        /// <returns>The XPath name of the function.</returns>
        public abstract string FunctionName { get; }

        /// <summary>
        /// Executes the XSLT function.
        /// </summary>
        /// <param name="xsltContext">The <see cref="XsltContext"/> in use for this context.</param>
        /// <param name="args">An <see cref="Array"/> that represents the arguments of the extension function.</param>
        /// <param name="docContext">The current node from the source document.</param>
        /// <returns>
        ///    An <see cref="Object"/>, that holds the returned result.
        /// </returns>
        public abstract object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext);

        public abstract int Minargs { get; }

        public abstract int Maxargs { get; }

        public abstract XPathResultType ReturnType { get; }

        public abstract XPathResultType[] ArgTypes { get; }

        /// <summary>
        /// A string argument is returned as is; a node iterator yields the value of its first node;
        /// anything else, such as a boxed number or boolean, yields null.
        /// </summary>
        protected static string GetStringFromInvokeArgument(object arg)
        {
            string strValue = arg as string;
            if (strValue != null)
                return strValue;
            XPathNodeIterator optCiIterator = arg as XPathNodeIterator;
            // MoveNext advances the iterator, so only the first node is read, and an empty
            // node-set gives null.
            if (optCiIterator != null && optCiIterator.MoveNext() && optCiIterator.Current != null)
            {
                    return optCiIterator.Current.ToString();
            }
            return null;
        }

    }

    public class MatchesFunction : XsltContextFunction
    {
        public override string FunctionName
        {
            get { return "matches"; }
        }

        public override object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
        {
            // The count is checked here as well as through Minargs and Maxargs, so a direct call
            // with the wrong number of arguments fails early.
            if (args.Length != 2)
                throw new ArgumentException("matches(input, pattern) only takes two arguments");

            string input = GetStringFromInvokeArgument(args[0]);
            string pattern = GetStringFromInvokeArgument(args[1]);

            // The input is checked before the pattern, so matches('', '') returns false, while
            // matches('abc', '') throws.
            if (String.IsNullOrEmpty(input))
                return false;
            if (String.IsNullOrEmpty(pattern))
                throw new Exception("matches(input, pattern) pattern is empty");

            // Uses .NET regex syntax and finds the pattern anywhere in the input: matches('abc',
            // 'b') is true and matches('abc', '^b') is false.
            return Regex.IsMatch(input, pattern);
        }

        public override int Minargs
        {
            get { return 2; }
        }

        public override int Maxargs
        {
            get { return 2; }
        }

        public override XPathResultType ReturnType
        {
            get { return XPathResultType.Boolean; }
        }

        public override XPathResultType[] ArgTypes
        {
            // Each read of this property builds a new array.
            get { return new XPathResultType[] { XPathResultType.String, XPathResultType.String }; }
        }
    }

    public class EndsWithFunction : XsltContextFunction
    {
        public override string FunctionName
        {
            get { return "ends-with"; }
        }

        public override object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
        {
            if (args.Length != 2)
                throw new ArgumentException("ends-with(str, endsText) only takes two arguments");

            string str = GetStringFromInvokeArgument(args[0]);
            string ends = GetStringFromInvokeArgument(args[1]);

            // Either argument resolving to null, for example an empty node-set, gives false
            // instead of an exception.
            if (str == null || ends == null)
                return false;

            // EndsWith(string) compares under the current culture, and an empty suffix always
            // matches, so ends-with('abc', '') is true.
            return str.EndsWith(ends);
        }

        public override int Minargs
        {
            get { return 2; }
        }

        public override int Maxargs
        {
            get { return 2; }
        }

        public override XPathResultType ReturnType
        {
            get { return XPathResultType.Boolean; }
        }

        public override XPathResultType[] ArgTypes
        {
            get { return new XPathResultType[] { XPathResultType.String, XPathResultType.String }; }
        }
    }
}
