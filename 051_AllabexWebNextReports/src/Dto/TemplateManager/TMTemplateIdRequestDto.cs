/*
 * Identifies a template by id and name, with an optional database-version flag.
 */
namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TMTemplateIdRequestDto
    {
        public string templateId { get; set; }
        public string templateName { get; set; }
        /// <summary>
        /// A null value means the flag was not set.
        /// </summary>
        public bool? isNewVersionDB { get; set; }
    }
}
