/*
 * Turns a URL and a new-window flag into app.launchURL script text, which is passed to the base's
 * method_2 at construction.
 */
using System;

internal sealed class LaunchUrlAction : ScriptActionBase {
    // Constructors
    internal LaunchUrlAction(String url, bool newWindow) {
        this.method_2(LaunchUrlAction.BuildScript(url, newWindow));
    }

    private static String BuildScript(String url, bool newWindow) {
        // The flag is written as an explicit true/false because bool.ToString would give the
        // capitalised True/False.
        return String.Format("app.launchURL(\"{0}\", {1});", ScriptStringEscaper.smethod_0(url), newWindow ? "true" : "false");
    }
}
