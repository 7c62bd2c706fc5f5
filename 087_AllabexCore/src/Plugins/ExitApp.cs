/*
 * A menu command that takes no arguments and ends the application through the current application
 * context.
 */
using System.Collections;

namespace Allabex.Core.Plugins
{
    /// <summary>
    /// Command that ends the application.
    /// </summary>
    public class ExitApp : Plugin
    {
        /// <summary>
        /// Any argument list passes, since none is read.
        /// </summary>
        protected override void CheckArguments(ArrayList argumentsList)
        {
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            SmartApplicationContext.Current.Exit();
            return null;
        }
    }
}
