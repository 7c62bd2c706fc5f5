/*
 * Returns the main script and style entries and looks up any other entry by its name.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.Extensions.Options;
using Allabex.WebNext.Core.Configuration;
namespace Allabex.WebNext.Core.Services.NextBundlerManifest;
public interface INextBundlerManifest
{
    string MainScriptEntry { get; }
    string MainStyleEntry { get; }
    string GetEntry(string entryName);
}
