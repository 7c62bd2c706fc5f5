using Allabex.WSC;
using Allabex.WSC.CommandLine;
using Allabex.WSC.CommandLine.Options;
using Xunit;

namespace Allabex.Logging.Tests;

public sealed class WscTests : IDisposable {
    private readonly string _dir = Directory.CreateTempSubdirectory("wsc-tests").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    private string RunMain(params string[] args) {
        typeof(WscRunner).Assembly.EntryPoint!.Invoke(null, [args.Append("--lp").Append(_dir).ToArray()]);
        return File.ReadAllText(Path.Combine(_dir, "AllabexWSC.log"));
    }

    // No service manager on Linux: each action goes as far as ServiceController and is logged as fatal.
    [Theory]
    [InlineData("Start", "Start service \"foo\" ...")]
    [InlineData("stop", "Stop service \"foo\" ...")]
    [InlineData("Restart", "Stop service \"foo\" ...")]
    public void Main_RunsActionAndLogsFailure(string action, string expected) {
        var log = RunMain("wsc", "-n", "foo", "-a", action, "--nst", "1", "--pet", "1", "--at", "1", "--st", "0");

        Assert.Contains(expected, log);
        Assert.Contains("[FTL]  Error.", log);
        Assert.Contains("PlatformNotSupportedException", log);
    }

    [Fact]
    public void Main_LogsParserErrors() {
        var log = RunMain("wsc", "-n", "foo", "-a", "Jump");

        Assert.Contains("Option 'a, action' is defined with a bad format.", log);
        Assert.Contains("Required option 'nst' is missing.", log);
    }

    [Fact]
    public void Main_LogsTheEndLast() {
        var log = RunMain("wsc", "-n", "foo", "-a", "Jump");

        Assert.EndsWith("End." + Environment.NewLine, log);
    }

    [Fact]
    public void ParseAndAction_GivesTypedOptionsToAction() {
        WscOptions parsed = null;
        var actions = new OptionsActionDict();
        actions.Add<WscOptions>(o => parsed = o);

        var done = CommandLineHelper.ParseAndAction(["wsc", "-n", "svc", "-a", "RESTART", "--nst", "30", "--pet", "15", "--at", "5", "--st", "1", "--lp", "x"], actions);

        Assert.True(done);
        Assert.Equal((ServiceAction.Restart, TimeSpan.FromSeconds(30), 15000, TimeSpan.FromMinutes(5)),
            (parsed.ServiceAction, parsed.NextStatusTimeout, parsed.ProcessExitTimeout, parsed.AttemptsTimeout));
    }

    [Fact]
    public void GetArguments_QuotesValuesForTheParser() {
        var arguments = WscRunner.GetArguments("svc", ServiceAction.Restart, 60, 300, 360, 5, @"C:\lo""gs\");

        Assert.Equal(@"wsc -n ""svc"" -a restart --nst 60 --pet 300 --at 360 --st 5 --lp ""C:\lo\""gs\\""", arguments);
    }
}
