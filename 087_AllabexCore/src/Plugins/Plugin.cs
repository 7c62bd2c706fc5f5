using System;
using System.Collections;

namespace Allabex.Core.Plugins
{
    /// <summary>
    /// A command of the application's menus: it takes the arguments named by its
    /// <see cref="PluginArgumentsAttribute"/>, checks them and runs.
    /// </summary>
    public abstract class Plugin
    {
        /// <summary>
        /// Runs the plug-in with the arguments <paramref name="valueGetter"/> gives for the names
        /// of its <see cref="PluginArgumentsAttribute"/> (none without the attribute or the getter).
        /// </summary>
        public object Execute(ArgumentValueGetter valueGetter)
        {
            var arguments = new ArrayList();
            var attribute = (PluginArgumentsAttribute)Attribute.GetCustomAttribute(GetType(), typeof(PluginArgumentsAttribute));
            if (attribute != null && valueGetter != null)
            {
                foreach (var name in attribute.Arguments)
                    arguments.Add(valueGetter(name));
            }
            return Execute(arguments);
        }

        /// <summary>
        /// Runs the plug-in with the given arguments.
        /// </summary>
        public object Execute(ArrayList argumentsList)
        {
            CheckArguments(argumentsList);
            return InternalExec(argumentsList);
        }

        /// <summary>
        /// Throws when the arguments do not fit the plug-in; a plug-in that takes no arguments
        /// checks nothing.
        /// </summary>
        protected virtual void CheckArguments(ArrayList argumentsList)
        {
        }

        protected abstract object InternalExec(ArrayList argumentsList);
    }
}
