using System.Collections;

namespace Allabex.Core.Plugins
{
    /// <summary>
    /// Command that closes the main window to log in again as another user.
    /// </summary>
    public class SwitchUser : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            SmartApplicationContext.Current.Restart();
            return null;
        }
    }
}
