using System;

namespace Allabex.Core.Plugins
{
    /// <summary>
    /// Names of the arguments a plug-in is run with, in the order it reads them ("NAVIGATOR",
    /// "NODE", "PROPERTIES", ...); each is asked from the place the plug-in is started in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class PluginArgumentsAttribute : Attribute
    {
        public PluginArgumentsAttribute(params string[] arguments)
        {
            Arguments = arguments;
        }

        public string[] Arguments { get; private set; }
    }
}
