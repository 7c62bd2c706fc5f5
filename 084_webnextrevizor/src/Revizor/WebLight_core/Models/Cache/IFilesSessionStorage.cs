namespace Allabex.Revizor.WebLight_core.Models.Cache
{
    /// <summary>
    /// Storage of the files of the user sessions; the host picks one by the SessionStorage setting.
    /// </summary>
    public interface IFilesSessionStorage
    {
    }
}
