/*
 * Holds the application's path base setting as a plain string.
 */
namespace Allabex.WebNext.Core.Configuration;
public class PathBaseOptions
{
    public string PathBase { get; set; }
}
