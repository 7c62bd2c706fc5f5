using System.Collections;

namespace Allabex.Core.Plugins
{
    /// <summary>
    /// A menu plug-in of the older host: run with the arguments its
    /// <see cref="PluginArgumentsAttribute"/> names, in that order.
    /// </summary>
    public interface IPlugin
    {
        object Execute(ArrayList argumentsList);

        /// <summary>
        /// Whether the plug-in can run without a connection to the server.
        /// </summary>
        bool SupportsOffline { get; }

        /// <summary>
        /// Called with what the plug-in returned once it has run.
        /// </summary>
        PluginCallBack PluginCallBack { set; }
    }
}
