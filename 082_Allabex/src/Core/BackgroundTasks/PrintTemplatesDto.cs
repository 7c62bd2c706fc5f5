using System.Collections.Generic;

namespace Allabex.Reports.Core.BackgroundTasks
{
    /// <summary>
    /// Print templates of an object, as the print task service lists them.
    /// </summary>
    public class PrintTemplatesDto
    {
        public List<PrintTemplateDto> Templates { get; set; } = new List<PrintTemplateDto>();
    }
}
