namespace Allabex.UpdateService.Installers.Iis
{
    /// <summary>
    /// An application (virtual directory) of an IIS web site and its friendly name.
    /// </summary>
    public class AppInfo
    {
        public string AppName { get; set; }

        public string Comment { get; set; }

        public override string ToString()
        {
            return AppName;
        }
    }
}
