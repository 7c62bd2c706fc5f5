/*
 * Groups a template name, a view type and an optional standalone flag.
 */
namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
       ///<summary>Параметры запроса в templateManager/download</summary>
       public class TMDownloadRequestDto
       {
              public string templateName { get; set; }
              public string viewType { get; set; }
              /// <summary>
              /// Nullable, so a missing flag stays null rather than false.
              /// </summary>
              public bool? standalone { get; set; }
       }
}
