using System.Threading;

namespace Allabex.Core.Views
{
    /// <summary>
    /// The application context of the running flow (e.g. a request of a web application): the
    /// signed-in user and the application's name; null where the flow has none.
    /// </summary>
    public class AmbientApplicationContext
    {
        private static readonly AsyncLocal<AmbientApplicationContext> s_current = new AsyncLocal<AmbientApplicationContext>();

        /// <summary>
        /// The context of the running flow; it passes on to the tasks the flow starts.
        /// </summary>
        public static AmbientApplicationContext Current
        {
            get { return s_current.Value; }
            set { s_current.Value = value; }
        }

        /// <summary>
        /// Login of the signed-in user.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Name of the application.
        /// </summary>
        public string AppName { get; set; }
    }
}
