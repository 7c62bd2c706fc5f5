/*
 * Holds the bundler's output directory setting as a plain string.
 */
namespace Allabex.WebNext.Core.Configuration;

public class NextBundlerOptions
{
    public string OutputDir { get; set; }
}
