/*
 * Desktop application context that reports its application type as Windows and keeps the base
 * class's behaviour otherwise.
 */
namespace Allabex.Core.MonoViews
{
    public class MonoApplicationContext : DesktopApplicationContext
    {
        #region ApplicationContext Members

        public override ApplicationType ApplicationType
        {
            get { return ApplicationType.Windows; }
        }

        #endregion

        #region ctors

        public MonoApplicationContext() : base()
        {
        }

        #endregion
    }
}
