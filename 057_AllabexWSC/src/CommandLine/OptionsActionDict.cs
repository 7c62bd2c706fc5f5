using System;
using System.Collections.Generic;

namespace Allabex.WSC.CommandLine;

/// <summary>
/// Словарь, связывающий типы параметров, с действием над ними.
/// </summary>
/// <example>
/// <code>
/// class Options1 : ICommandLineOptions {}
/// class Options2 : ICommandLineOptions {}
///
/// static void Action1(Options1 options) {}
/// static void Action2(Options2 options) {}
///
/// var actionDict = new OptionsActionDict();
/// actionDict.Add&lt;Options1&gt;(Action1);
/// actionDict.Add&lt;Options2&gt;(Action2);
///
/// string[] args1 = new [] { "action1", "-o1" };
/// CommandLineHelper.ParseAndAction(args1, actionDict);
///
/// string[] args2 = new [] { "action2", "-o2" };
/// CommandLineHelper.ParseAndAction(args2, actionDict);
/// </code>
/// </example>
public class OptionsActionDict : Dictionary<Type, Action<ICommandLineOptions>>
{
    /// <summary>
    /// Добавление зависимости.
    /// </summary>
    /// <param name="action">Действие.</param>
    /// <typeparam name="T">Тип параметров.</typeparam>
    public void Add<T>(Action<T> action) where T : ICommandLineOptions
    {
        if (action == null)
            throw new ArgumentNullException(nameof(action));

        // The key is the declared options type, so lookup by the runtime type of parsed options
        // only hits when that type is exactly T.
        var type = typeof(T);

        // Wraps the typed action so the dictionary can hold one delegate type; the cast throws if
        // a value of another type is passed.
        Action<ICommandLineOptions> action2
            = param => action((T) param);

        // Dictionary.Add throws on a duplicate key, so each options type can be registered only
        // once.
        Add(type, action2);
    }
}
