/*
 * Reports the end of a connection attempt to the update server, pairing the base class's AppInfo
 * with a ConnectResult; this class has no parameterless constructor at all.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    using System;

    /// <summary>
    /// Параметры события соединения с сервером обновлений
    /// </summary>
    [Serializable]
    public class ConnectToServerCompletedEventArgs : CompletedEventArgsBase
    {
        /// <summary>
        /// Keeps its default value until the two-argument constructor or the Result setter assigns
        /// it.
        /// </summary>
        ConnectResult _result;

        public ConnectToServerCompletedEventArgs(AppInfo appInfo)
            : base(appInfo)
        {
        }

        public ConnectToServerCompletedEventArgs(AppInfo appInfo, ConnectResult result)
            : base(appInfo)
        {
            this.Result = result;
        }

        public ConnectResult Result
        {
            get { return _result; }
            set { _result = value; }
        }
    }
}
