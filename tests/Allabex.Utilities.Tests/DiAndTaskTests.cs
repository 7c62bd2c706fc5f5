/*
 * Checks that Decorate replaces the latest IGreeter registration with LoudGreeter wrapping it. It
 * also checks that Interleaved hands back tasks in the order the sources finish, not the input
 * order.
 */
using Allabex.Utilities;
using Allabex.Utilities.DI;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

public interface IGreeter { string Greet(); }
public class Greeter : IGreeter { public string Greet() => "hi"; }
public class LoudGreeter(IGreeter inner) : IGreeter { public string Greet() => inner.Greet().ToUpperInvariant() + "!"; }

public class DiAndTaskTests
{
    [Fact]
    public void Decorate_wraps_the_last_registration()
    {
        var services = new ServiceCollection().AddSingleton<IGreeter, Greeter>().Decorate<IGreeter, LoudGreeter>();
        using var provider = services.BuildServiceProvider();
        Assert.Equal("HI!", provider.GetRequiredService<IGreeter>().Greet());
        // Decorate on a collection with nothing registered for the interface throws instead of
        // adding a wrapper with no inner service.
        Assert.Throws<InvalidOperationException>(() => new ServiceCollection().Decorate<IGreeter, LoudGreeter>());
    }

    [Fact]
    public async Task Interleaved_yields_tasks_in_completion_order()
    {
        var first = new TaskCompletionSource<int>();
        var second = new TaskCompletionSource<int>();
        Task<Task<int>>[] ordered = new[] { first.Task, second.Task }.Interleaved();
        second.SetResult(2);
        first.SetResult(1);
        // The second source finished first, so ordered[0] ends with 2. Awaiting twice unwraps the
        // outer task and then the inner one.
        Assert.Equal(2, await await ordered[0]);
        Assert.Equal(1, await await ordered[1]);
    }
}
