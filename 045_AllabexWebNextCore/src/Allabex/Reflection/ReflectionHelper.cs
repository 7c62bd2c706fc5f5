using System;
using System.Linq;
using System.Reflection;

namespace Allabex.Reflection;

/// <summary>
/// Assemblies by name.
/// </summary>
public static class ReflectionHelper
{
    /// <summary>
    /// The assembly of the given simple name: the one already loaded, else loaded from the
    /// application's folder.
    /// </summary>
    public static Assembly GetAssembly(string name)
    {
        return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(assembly => assembly.GetName().Name == name)
               ?? Assembly.Load(new AssemblyName(name));
    }
}
