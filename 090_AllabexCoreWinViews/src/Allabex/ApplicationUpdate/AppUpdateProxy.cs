namespace Allabex.ApplicationUpdate
{
    /// <summary>
    /// Gives the login presenter the application's update component.
    /// </summary>
    public class AppUpdateProxy
    {
        private AppUpdate m_appUpdate;

        public AppUpdateProxy(AppUpdate appUpdate)
        {
            m_appUpdate = appUpdate;
        }

        public object AppUpdateObject
        {
            get { return m_appUpdate; }
            set { m_appUpdate = (AppUpdate)value; }
        }
    }
}
