using System.Collections.Concurrent;

namespace Allabex.SMEV.Utils;

/// <summary>
/// One instance per type for the whole process, made on first request. Callers use both
/// spellings, GetInstance and GetInstanse.
/// </summary>
public static class Singleton
{
    private static readonly ConcurrentDictionary<Type, Lazy<object>> Instances = new ConcurrentDictionary<Type, Lazy<object>>();

    public static T GetInstance<T>() where T : class, new()
    {
        return (T)GetInstance(typeof(T));
    }

    public static object GetInstance(Type type)
    {
        return Instances.GetOrAdd(type, t => new Lazy<object>(() => Activator.CreateInstance(t))).Value;
    }

    public static T GetInstanse<T>() where T : class, new()
    {
        return GetInstance<T>();
    }

    public static object GetInstanse(Type type)
    {
        return GetInstance(type);
    }
}
