using Allabex.Images.FileLoader.Settings;

namespace Allabex.Images.FileLoader
{
    /// <summary>
    /// A file loader bound to its own kind of settings.
    /// </summary>
    public interface IFileLoader<TSettings> : IFileLoader
        where TSettings : ImagesSettings
    {
        void Initialize(TSettings settings);
    }
}
