namespace Allabex.Reports.Core.BackgroundTasks
{
    /// <summary>
    /// One print template: its link, its name shown to the user and its file.
    /// </summary>
    public class PrintTemplateDto
    {
        public string Link { get; set; }

        public string TemplateName { get; set; }

        public string FileName { get; set; }
    }
}
