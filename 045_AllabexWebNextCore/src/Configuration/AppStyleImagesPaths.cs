/*
 * Holds the image paths of an app style. Json.NET maps each property to the camel-case key in its
 * JsonProperty attribute, so renaming a property leaves the JSON key unchanged.
 */
using Newtonsoft.Json;
namespace Allabex.WebNext.Core.Configuration;
public class AppStyleImagesPaths
{
    [JsonProperty("textLogo")]
    public string TextLogo { get; set; }
    
    [JsonProperty("disconnectLogo")]
    public string DisconnectLogo { get; set; }
    
    [JsonProperty("logoLight")]
    public string LogoLight { get; set; }
    
    [JsonProperty("logo")]
    public string Logo { get; set; }
    
    [JsonProperty("mailLogo")]
    public string MailLogo { get; set; }
}
