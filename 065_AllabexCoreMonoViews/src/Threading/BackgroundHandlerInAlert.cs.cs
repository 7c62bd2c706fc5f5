/*
 * Shows a desktop alert for as long as a background operation runs. ExecuteOperation creates and
 * shows the alert before starting the base operation, and OnWorkerCompleted closes and disposes
 * it. The alert lives in a single field shared by both methods, so one handler instance carries
 * one alert at a time, and completion expects the field to still hold the alert that
 * ExecuteOperation set.
 */
using System.ComponentModel;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.Multithreading;
using Allabex.Core.Configuration;
using Allabex.Core.ResourceProvider;
using Allabex.Core.MonoViews.Utils;

namespace Allabex.Core.MonoViews.Threading
{
    /// <summary>
    /// Специальный класс для обработки бэкграунд-потока, который отображает информационную панель.
    /// </summary>
    public class BackgroundHandlerInAlert : BackgroundHandler
    {
        MonoDesktopAlert m_ultraDesktopAlert;

        public override System.IAsyncResult ExecuteOperation(string message)
        {
            bool allabex2007Style = StyleManager.ApplicationStyled;

            // A styled application gets the Classic style at 0.9 opacity with no caption image;
            // otherwise the alert uses the Custom style at 0.7 opacity with the "wait" image.
            // AutoClose is off, so only OnWorkerCompleted removes the alert.
            m_ultraDesktopAlert = new MonoDesktopAlert
                                      {
                                          Style = allabex2007Style ? MonoDesktopAlertStyle.Classic : MonoDesktopAlertStyle.Custom,
                                          AutoClose = MonoDefaultableBoolean.False,
                                          AnimationSpeed = MonoAnimationSpeed.Slow,
                                          Opacity = allabex2007Style ? (float) 0.9 : (float)0.7,
                                          Appearance = { Image = ResourceProvider.ResourceProvider.LoadImage("allabex32") },
                                          CaptionAreaAppearance = {Image = allabex2007Style ? null : 
                                              ResourceProvider.ResourceProvider.LoadImage("wait")}
                                      };


            // The alert is shown before base.ExecuteOperation starts the work, so it is already on
            // screen when the operation begins.
            m_ultraDesktopAlert.Show(CustomSettings<SystemSettings,PlatformConfigSection>.Config.UserApplicationName, message);
              
            return base.ExecuteOperation(message); 
        }

        protected override void OnWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Animation is switched to fast before CloseAll so that closing does not use the slow
            // speed set at creation.
            m_ultraDesktopAlert.AnimationSpeed = MonoAnimationSpeed.Fast;
            m_ultraDesktopAlert.CloseAll();
            m_ultraDesktopAlert.Dispose();
            // Clearing the field after Dispose means a second completion on the same instance
            // would find no alert.
            m_ultraDesktopAlert = null;
            base.OnWorkerCompleted(e);
        }
    }
}
