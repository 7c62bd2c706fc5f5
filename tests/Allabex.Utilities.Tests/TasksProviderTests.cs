/*
 * Exercises the task registry. It scans an assembly for methods marked with the task attribute and
 * looks tasks up by case-insensitive key or alias. It runs tasks with positional or named
 * arguments, refuses duplicate keys and open generic classes, replaces a task's method, emits an
 * ITask wrapper type and round-trips a task node through XML. The static constructor registers the
 * class factory and scans this assembly once, so all tests share one registry. A test that changes
 * it, such as ReplaceTask, changes what later lookups of that key return.
 */
using Allabex.TasksProvider;
using Allabex.TasksProvider.Attributes;
using Allabex.TasksProvider.Enums;
using Allabex.TasksProvider.Exceptions;
using Allabex.TasksProvider.Interfaces;
using Allabex.Utilities.Serialization;
using Xunit;

/// <summary>
/// The Sum task's attribute names this type and the property "SumName" to obtain its display name.
/// </summary>
public static class TaskTexts { public static string SumName => "Сумма"; }

public class CalcTasks
{
    /// <summary>
    /// After the key come the type and property for the display name, then the description, two
    /// flags and the alias "SumAlias".
    /// </summary>
    [Task("Calc.Sum", typeof(TaskTexts), "SumName", "adds", false, false, "SumAlias")]
    public int Sum(int a, int b) => a + b;

    [Task("Calc.Echo")]
    public static string Echo(string text) => "echo " + text;

    [Task("Calc.Replaceable")]
    public int Old() => 1;

    public int New() => 2;
}

/// <summary>
/// Has no parameterless constructor. The Holder.Say test shows that its instance comes from the
/// factory registered in the static constructor, which supplies the "&gt; " prefix.
/// </summary>
public class HolderTasks(string prefix) : IHaveTasks
{
    [Task("Holder.Say")]
    public string Say(string text) => prefix + text;
}

/// <summary>
/// Its key differs from Calc.Sum only in case, so registering it must fail.
/// </summary>
internal class ClashingTasks
{
    [Task("calc.sum")]
    public int Other(int a, int b) => a - b;
}

/// <summary>
/// An open generic type, which registration refuses with NotSupportedException.
/// </summary>
internal class OpenTasks<T>
{
    [Task("Open.Task")]
    public void Run() { }
}

/// <summary>
/// Description depends on Minutes, so the XML test can tell that the deserialized trigger kept its
/// state.
/// </summary>
public class EveryMinute : ITrigger
{
    public int Minutes { get; set; }
    public string Description => "every " + Minutes;
    public string Name => "minutes";
    public event EventHandler Triggered;
    public Task InitTriggerAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    public void UnsubscribeFromEvents() => Triggered = null;
    public Dictionary<string, object> GetTaskArgs(object sender, EventArgs args) => new();
}

public class PlainSettings : ICustomTaskSettings
{
    public bool ManualStart { get; set; }
    /// <summary>
    /// ManualTaskSettings is kept out of the XML, so the round trip checks only ManualStart.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public IManualTaskSettings ManualTaskSettings { get; set; }
    public Dictionary<string, object> GetSettings() => new() { ["manual"] = ManualStart };
}

public class TasksProviderTests
{
    static TasksProviderTests()
    {
        // The lambda ignores the type it is asked for and always returns a HolderTasks with prefix
        // "> ".
        TaskInfo.RegisterTaskClassFactory(type => new HolderTasks("> "));
        TaskProvider.RegisterTasks(typeof(CalcTasks).Assembly);
    }

    [Fact]
    public void Registered_tasks_are_found_by_key_or_alias_and_unknown_keys_throw()
    {
        // Keys are stored upper-cased, as Key reads "CALC.SUM". Lookups by key or alias ignore
        // case.
        TaskInfo sum = TaskProvider.Tasks["calc.sum"];
        Assert.Same(sum, TaskProvider.Tasks["SUMALIAS"]);
        Assert.Equal(("CALC.SUM", "Сумма", "adds"), (sum.Key, sum.Name, sum.Description));
        var e = Assert.Throws<TaskNotFoundException>(() => TaskProvider.Tasks["nope"]);
        Assert.StartsWith("Задача \"nope\" не зарегистрирована.", e.Message);
    }

    [Fact]
    public void Tasks_run_with_positional_or_named_arguments()
    {
        Assert.Equal(5, TaskProvider.Tasks["Calc.Sum"].Execute(2, 3));
        // Named arguments match parameter names ignoring case, so "B" fills b. The unknown "x" is
        // ignored and the missing a is 0, giving 0 + 4 = 4.
        Assert.Equal(4, TaskProvider.Tasks["Calc.Sum"].Execute(new Dictionary<string, object> { ["B"] = 4, ["x"] = 9 }));
        Assert.Equal("echo a", TaskProvider.Tasks["Calc.Echo"].Execute("a"));
        Assert.Equal("> b", TaskProvider.Tasks["Holder.Say"].Execute(new Dictionary<string, object> { ["text"] = "b" }));
    }

    [Fact]
    public void Clashing_keys_and_open_generic_types_are_refused()
    {
        // The duplicate-key error arrives wrapped as the inner exception. The next line shows that
        // the first registration stays in effect.
        var e = Assert.Throws<ApplicationException>(() => TaskProvider.RegisterTasks(typeof(ClashingTasks)));
        Assert.Contains("Попытка повторной регистрации задачи по ключу: CALC.SUM", e.InnerException.Message);
        Assert.Equal(5, TaskProvider.Tasks["calc.sum"].Execute(2, 3));
        Assert.Throws<NotSupportedException>(() => TaskProvider.RegisterTasks(typeof(OpenTasks<>)));
    }

    [Fact]
    public void ReplaceTask_swaps_the_method()
    {
        // The key stays the same, but the task now calls New instead of Old, so it returns 2.
        TaskProvider.ReplaceTask("calc.replaceable", typeof(CalcTasks).GetMethod(nameof(CalcTasks.New)));
        Assert.Equal(2, TaskProvider.Tasks["Calc.Replaceable"].Execute());
    }

    [Fact]
    public void MakeTaskType_emits_an_ITask_wrapper()
    {
        // The emitted type is named after the upper-cased key and takes the class instance in its
        // constructor. An unknown key yields null instead of throwing.
        Type type = TaskProvider.MakeTaskType("calc.sum");
        Assert.Equal("CALC.SUM", type.FullName);
        Assert.Equal(7, ((ITask)Activator.CreateInstance(type, new CalcTasks())).Execute(3, 4));
        Assert.Null(TaskProvider.MakeTaskType("nope"));
    }

    [Fact]
    public void TaskNodeData_round_trips_through_xml_with_triggers_and_settings()
    {
        // The last two lists become Triggers and TriggerFilter, as the asserts below read them.
        var node = new TaskNodeData("Calc.Sum", "sum", "adds", new List<ITrigger> { new EveryMinute { Minutes = 5 } }, new List<ITrigger>())
        {
            TaskSettings = new PlainSettings { ManualStart = true },
            LastResult = TaskResultType.SUCCESS,
        };
        // The round trip restores the concrete trigger and settings types, not just their
        // interfaces.
        var back = node.XmlSerializeToString().XmlDeserialize<TaskNodeData>();
        Assert.Equal((node.Link, "Calc.Sum", TaskResultType.SUCCESS), (back.Link, back.TaskID, back.LastResult));
        Assert.Equal("every 5", Assert.IsType<EveryMinute>(Assert.Single(back.Triggers)).Description);
        Assert.Empty(back.TriggerFilter);
        Assert.True(back.TaskSettings.ManualStart);
    }
}
