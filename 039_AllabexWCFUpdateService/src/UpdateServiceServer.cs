/*
 * Hosts the update service and relays its static events to instance events, raising them on a UI
 * thread when a visual container needs marshaling. The constructor points the service configurator
 * at the shared UpdateServiceSettings and subscribes to the service's events. Start acts only from
 * the Off state and Stop only from On, each calling the service first and the base host second.
 * Dispose, also reached through Destroy, undoes the subscriptions and, if the server is running,
 * clears its own subscribers before stopping it.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using System.Security.Permissions;

using Allabex.WCF.Common.Configuration;
using Allabex.WCF.Services;
using Allabex.WCF.UpdateService.Configuration;
using Allabex.ApplicationUpdate;

using Allabex.WCF.Common;

namespace Allabex.WCF.UpdateService
{
    [ServiceDescription(Name = "Allabex UpdateService",
        DisplayName = "Сервис обновлений",
        Description = "Сервис обновлений")]
    public class UpdateServiceServer : BaseServiceServer, IDisposable
    {
        /// <summary>
        /// Backing delegates for the public events below; the On... handlers read them, and Dispose
        /// sets them to null when the server is running.
        /// </summary>
        private BeforeUpdateEventHandler m_BeforeUpdate;
        private AfterUpdateEventHandler2 m_AfterUpdate;
        private EventHandler<DownloadEventArgs> m_DownloadStarted;
        private EventHandler<DownloadCompletedEventArgs> m_DownloadFinished;

        public UpdateServiceServer():
            base(typeof(UpdateService))
        {
            // Reading Current here loads the settings from the default configuration if nothing
            // has done so yet.
            ServiceConfigurator.Settings = UpdateServiceSettings.Current;

            #region Подписка на события сервиса
            // These are static events, so each instance stays subscribed. More than one instance
            // means handlers fire once per instance; Dispose unsubscribes them.
            UpdateService.BeforeUpdate += this.OnBeforeUpdate;
            UpdateService.AfterUpdate2 += this.OnAfterUpdate;

            // Error and connection events go straight to base class handlers rather than through
            // this class's invokers.
            UpdateService.Error += base.OnError;
            UpdateService.ClientConnected += base.OnClientConnected;
            UpdateService.ClientDisconnected += base.OnClientDisconnected;

            UpdateService.DownloadStarted += this.OnDownloadStarted;
            UpdateService.DownloadFinished += this.OnDownloadFinished;
            #endregion
        }
        protected override void InitConfigEditForm(ConfigEditForm configForm)
        {
            base.InitConfigEditForm(configForm);
            configForm.Text = "Настройки сервиса обновлений";
        }

        public override void Start()
        {
            // Calls in any state other than Off are ignored, so repeated Start calls do nothing. A
            // failure in UpdateService.Start or base.Start is wrapped with Brief.
            if (this.State == ServiceState.Off)
            {
                try
                {
                    UpdateService.Start();
                    base.Start();
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Ошибка при старте сервера \"{0}\".", Brief), ex);
                }
            }
        }
        public override void Stop()
        {
            // Calls in any state other than On are ignored, and a failure in either stop step is
            // wrapped with Brief.
            if (this.State == ServiceState.On)
            {
                try
                {
                    UpdateService.Stop();
                    base.Stop();
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Ошибка при остановке сервера {0}.", Brief), ex);
                }
            }
        }
        public override void Destroy()
        {
            ((IDisposable)this).Dispose();
        }

        #region Defenition events
        public event BeforeUpdateEventHandler BeforeUpdate
        {
            // Synchronized accessors lock on this instance, the same lock Dispose takes.
            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_BeforeUpdate += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_BeforeUpdate -= value; }
        }
        public event AfterUpdateEventHandler2 AfterUpdate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_AfterUpdate += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_AfterUpdate -= value; }
        }
        public event EventHandler<DownloadEventArgs> DownloadStarted
        {
            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_DownloadStarted += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_DownloadStarted -= value; }
        }
        public event EventHandler<DownloadCompletedEventArgs> DownloadFinished
        {
            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_DownloadFinished += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_DownloadFinished -= value; }
        }
        #endregion

        #region Invokers
        /// <summary>
        /// When a VisualContainer needs marshaling, Invoke blocks until the handlers finish on its
        /// thread. Changes a handler makes to args, such as CancelUpdate, are therefore visible
        /// once this returns. Without a container, or when already on its thread, handlers run
        /// directly. Any handler exception is wrapped and rethrown to the caller.
        /// </summary>
        protected void OnBeforeUpdate(object sender, BeforeUpdateEventArgs args)
        {
            if (m_BeforeUpdate != null)
            {
                try
                {
                    if (VisualContainer != null)
                    {
                        if (VisualContainer.InvokeRequired)
                            VisualContainer.Invoke(m_BeforeUpdate, new object[] { sender, args });
                        else
                            m_BeforeUpdate(sender, args);
                    }
                    else
                    {
                        m_BeforeUpdate(sender, args);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format(errEventHandlerStringFormat, "BeforeUpdate"), ex);
                }
            }
        }
        /// <summary>
        /// Same dispatch and wrapping as OnBeforeUpdate, for the outcome of an update.
        /// </summary>
        protected void OnAfterUpdate(object sender, AfterUpdateEventArgs2 args)
        {
            if (m_AfterUpdate != null)
            {
                try
                {
                    if (VisualContainer != null)
                    {
                        if (VisualContainer.InvokeRequired)
                            VisualContainer.Invoke(m_AfterUpdate, new object[] { sender, args });
                        else
                            m_AfterUpdate(sender, args);
                    }
                    else
                    {
                        m_AfterUpdate(sender, args);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format(errEventHandlerStringFormat, "AfterUpdate"), ex);
                }
            }
        }
        /// <summary>
        /// Same dispatch and wrapping as OnBeforeUpdate, for the start of a download.
        /// </summary>
        protected void OnDownloadStarted(object sender, DownloadEventArgs args)
        {
            if (m_DownloadStarted != null)
            {
                try
                {
                    if (VisualContainer != null)
                    {
                        if (VisualContainer.InvokeRequired)
                            VisualContainer.Invoke(m_DownloadStarted, new object[] { sender, args });
                        else
                            m_DownloadStarted(sender, args);
                    }
                    else
                    {
                        m_DownloadStarted(sender, args);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format(errEventHandlerStringFormat, "DownloadStarted"), ex);
                }
            }
        }
        /// <summary>
        /// Same dispatch and wrapping as OnBeforeUpdate, for the end of a download.
        /// </summary>
        protected void OnDownloadFinished(object sender, DownloadCompletedEventArgs args)
        {
            if (m_DownloadFinished != null)
            {
                try
                {
                    if (VisualContainer != null)
                    {
                        if (VisualContainer.InvokeRequired)
                            VisualContainer.Invoke(m_DownloadFinished, new object[] { sender, args });
                        else
                            m_DownloadFinished(sender, args);
                    }
                    else
                    {
                        m_DownloadFinished(sender, args);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format(errEventHandlerStringFormat, "DownloadFinished"), ex);
                }
            }
        }
        #endregion

        #region IDisposable Implementation
        /// <summary>
        /// Shared by the explicit Dispose and the finalizer so that teardown runs at most once.
        /// </summary>
        protected bool disposed = false;

        /// <summary>
        /// Under a lock on this instance, an explicit dispose removes every static handler the
        /// constructor added, so the static events no longer reference this object. If the server
        /// is on, its own subscribers are cleared before Stop, so no event raised during shutdown
        /// reaches them; then the base host is destroyed. The finalizer path only marks the object
        /// disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing, bool immediately)
        {
            lock (this)
            {
                if (disposed)
                    return;

                if (disposing)
                {
                    UpdateService.BeforeUpdate -= this.OnBeforeUpdate;
                    UpdateService.AfterUpdate2 -= this.OnAfterUpdate;
                    UpdateService.Error -= base.OnError;
                    UpdateService.ClientConnected -= base.OnClientConnected;
                    UpdateService.ClientDisconnected -= base.OnClientDisconnected;
                    UpdateService.DownloadStarted -= this.OnDownloadStarted;
                    UpdateService.DownloadFinished -= this.OnDownloadFinished;

                    if (State == ServiceState.On)
                    {
                        try
                        {
                            m_BeforeUpdate = null;
                            m_AfterUpdate = null;
                            m_DownloadStarted = null;
                            m_DownloadFinished = null;
                            Stop();
                            base.Destroy();
                        }
                        catch (Exception)
                        { throw; }
                    }
                }

                disposed = true;
            }
        }
        /// <summary>
        /// Destroy also calls this, so either route performs the same teardown.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true, false);
            GC.SuppressFinalize(this);
        }
        ~UpdateServiceServer()
        {
            Dispose(false, false);
        }
        #endregion
    }
}
