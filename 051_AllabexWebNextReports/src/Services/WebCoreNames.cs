extern alias WebNextCore;
// The files name the web core's file loader provider (045's ImagesLoaderProvider, which the hosts register)
// under the new generation's namespace of the image-list providers.
global using ImagesLoaderProvider = WebNextCore::Allabex.WebNext.Core.Models.Providers.ImageListProviders.ImagesLoaderProvider;
// The report layouts' search settings (045's IMaketSearchProvider, which 084 registers), named by the files
// under the new generation's namespace of the search providers.
global using IMaketSearchProvider = WebNextCore::Allabex.WebNext.Core.Models.Providers.SearchProviders.IMaketSearchProvider;
