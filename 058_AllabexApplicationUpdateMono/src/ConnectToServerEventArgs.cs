namespace Allabex.ApplicationUpdate.Mono
{
    using System;

    /// <summary>
    /// Параметры события соединения с сервером обновлений
    /// </summary>
    [Serializable]
    public class ConnectToServerEventArgs : StartedEventArgsBase
    {
        /// <summary>
        /// Private, so the event is always created with an AppInfo.
        /// </summary>
        ConnectToServerEventArgs()
            : base()
        { }

        public ConnectToServerEventArgs(AppInfo appInfo)
            : base(appInfo)
        {
        }
    }
}
