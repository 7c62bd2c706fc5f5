/*
 * Exposes an AppUpdate component through IAppUpdateProxy. Start and stop calls pass straight
 * through, and the owner and mode are converted between the two libraries' types.
 */
using System;
using Allabex.Core.Configuration.Update;
using Allabex.Core.MonoControls;
using Allabex.Core.Views;
using Allabex.Core.Views.UI.Abstract;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;

namespace Allabex.Core.MonoViews.Utils
{
    public class AppUpdateProxy : IAppUpdateProxy
    {
        private AppUpdate m_appUpdate;

        public AppUpdateProxy(AppUpdate appUpdate)
        {
            m_appUpdate = appUpdate;
        }

        public object AppUpdateObject
        {
            get { return m_appUpdate; }
            // The setter casts its value, so any object that is not an AppUpdate throws
            // InvalidCastException.
            set { m_appUpdate = (AppUpdate) value; }
        }

        public IBaseView OwnerView
        {
            // The owner must be a MonoControl when set, and must implement IBaseView when read, or
            // the cast throws.
            get { return (IBaseView) m_appUpdate.ControlOwner; }
            set { m_appUpdate.ControlOwner = (MonoControl) value; }
        }

        public Allabex.Core.Configuration.Update.UpdateMode UpdateMode
        {
            // Modes are converted by member name through ToString and Enum.Parse. The two enums
            // therefore need matching names, and a name missing from the target enum makes
            // Enum.Parse throw ArgumentException.
            get { return (Allabex.Core.Configuration.Update.UpdateMode) Enum.Parse(typeof (Allabex.Core.Configuration.Update.UpdateMode), m_appUpdate.Mode.ToString()); }
            set { m_appUpdate.Mode = (Allabex.ApplicationUpdate.Mono.UpdateMode2) Enum.Parse(typeof (Allabex.ApplicationUpdate.Mono.UpdateMode2), value.ToString()); }
        }

        public void StartUpdate()
        {
            m_appUpdate.StartUpdate();
        }

        public void StopUpdate()
        {
            m_appUpdate.StopUpdate();
        }
    }
}
