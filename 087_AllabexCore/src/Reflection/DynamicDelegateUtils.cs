using System;
using System.Linq;
using System.Reflection;

namespace Allabex.Core.Reflection
{
    /// <summary>
    /// Delegates to methods found by name, also non-public ones.
    /// </summary>
    public static class DynamicDelegateUtils
    {
        /// <summary>
        /// A delegate of type <typeparamref name="TDelegate"/> whose first parameter is the
        /// instance of <paramref name="type"/> the instance method <paramref name="methodName"/> is
        /// called on, the others its arguments.
        /// </summary>
        public static TDelegate GetInstanceInvoker<TDelegate>(Type type, string methodName) where TDelegate : class
        {
            var parameters = typeof(TDelegate).GetMethod("Invoke").GetParameters().Skip(1).Select(p => p.ParameterType).ToArray();
            var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null);
            if (method == null)
                throw new MissingMethodException(type.FullName, methodName);
            return (TDelegate)(object)Delegate.CreateDelegate(typeof(TDelegate), method);
        }
    }
}
