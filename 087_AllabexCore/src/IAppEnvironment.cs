using System;

namespace Allabex.Core
{
    /// <summary>
    /// What the running application is and where it keeps its data.
    /// </summary>
    public interface IAppEnvironment
    {
        /// <summary>
        /// Version of the application's main assembly.
        /// </summary>
        Version AppAssemblyVersion { get; }

        /// <summary>
        /// Version of the application as text ("major.minor.build.revision").
        /// </summary>
        string ApplicationVersion { get; }

        /// <summary>
        /// Folder of the application's own data.
        /// </summary>
        string AppDataPath { get; }

        /// <summary>
        /// The application is the web client.
        /// </summary>
        bool IsWebApplication { get; }

        /// <summary>
        /// The application is the desktop client.
        /// </summary>
        bool IsDesktopApplication { get; }

        /// <summary>
        /// The code runs on the server side of a web application.
        /// </summary>
        bool IsWebSide { get; }

        /// <summary>
        /// The kind of the application.
        /// </summary>
        ApplicationType ApplicationType { get; }
    }
}
