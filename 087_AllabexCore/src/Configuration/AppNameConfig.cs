namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Name of the application as options (the user-facing name).
    /// </summary>
    public class AppNameConfig
    {
        public string AppName { get; set; }
    }
}
