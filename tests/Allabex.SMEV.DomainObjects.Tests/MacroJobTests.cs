using Allabex.Core.DomainModels.MacroSystem;
using Allabex.Core.Tasks;
using Allabex.SMEV.DomainModels.MacroSystem;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// A macro awaited as a task: its completion and failure tasks (run by name, as the macro engine
/// runs them) complete or fault the task the caller awaits.
/// </summary>
public sealed class MacroJobTests
{
    static MacroJobTests() => TaskProvider.RegisterTasks(typeof(MacroSequenceSync));

    [Fact]
    public async Task Macro_CompletedGivesResult_FailedFaults()
    {
        var macro = new MacroSequence(null);
        var result = MacroSequenceSync.Configure(macro, m => Task.FromResult(m.GetOrAddArgument("count", () => 5)));
        await (Task)TaskProvider.Execute(macro.OnCompleteTaskName, macro);
        Assert.Equal(5, await result);

        var failing = new MacroSequence(null);
        var failed = MacroSequenceSync.Configure(failing, m => Task.FromResult(0));
        TaskProvider.Execute(failing.OnFailedTaskName, failing, new InvalidOperationException("step"));
        Assert.Equal("step", (await Assert.ThrowsAsync<InvalidOperationException>(() => failed)).Message);
    }
}
