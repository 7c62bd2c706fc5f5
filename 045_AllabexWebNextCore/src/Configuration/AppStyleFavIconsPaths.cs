/*
 * Holds the favicon file paths of an app style. Its properties have no JsonProperty attributes, so
 * Json.NET uses the property names as JSON keys.
 */
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Configuration;

public class AppStyleFavIconsPaths
{
    public string FavIcon { get; set; }
    public string ShortCutFavIcon { get; set; }
    public string AppleTouch { get; set; }
    public string FavIcon16 { get; set; }
    public string FavIcon32 { get; set; }
    public string SafariPinnedTab { get; set; }
    public string MsTile { get; set; }
}
