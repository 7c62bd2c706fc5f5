namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Settings of printing: the folder of the common print templates, whose "Modules" folder holds
    /// the modules the templates include; "Templates" beside the application unless configured.
    /// </summary>
    public class PrintConfig
    {
        public string CommonTemplatePath { get; set; } = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Templates");
    }
}
