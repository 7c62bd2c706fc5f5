/*
 * Groups the settings of one app style, read through Json.NET: its type, base URL, image paths,
 * favicon paths and an output string.
 */
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Configuration;

public class AppStyleOptions
{
    [JsonProperty("appStyleType")]
    public AppStyleType Type { get; set; }
    
    [JsonProperty("baseUrl")]
    public string BaseUrl { get; set; }
    
    [JsonProperty("imagesPaths")]
    public AppStyleImagesPaths ImagesPaths { get; set; }
    
    /// <summary>
    /// This property has no JsonProperty attribute, so Json.NET uses the name FavIconsPaths as the
    /// key.
    /// </summary>
    public AppStyleFavIconsPaths FavIconsPaths { get; set; }
    
    [JsonProperty("output")]
    public string Output { get; set; }
}
