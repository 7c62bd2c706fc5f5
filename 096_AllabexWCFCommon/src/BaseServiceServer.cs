using System;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Allabex.WCF.Services.Configuration;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// Hosts one WCF service class in a ServiceHost (endpoints from the program's configuration
    /// file) for a host program, and passes the service's errors and client connections on to the
    /// host's subscribers, on the UI thread when a visual container is set.
    /// </summary>
    public abstract class BaseServiceServer
    {
        protected const string errEventHandlerStringFormat = "Ошибка в обработчике события '{0}'.";

        private readonly Type serviceType;
        private ServiceHost host;

        protected BaseServiceServer(Type serviceType)
        {
            if (serviceType == null)
                throw new ArgumentNullException("serviceType");

            this.serviceType = serviceType;
            State = ServiceState.Off;
        }

        public event ServiceErrorEventHandler Error;
        public event ConnectionEventHandler ClientConnected;
        public event ConnectionEventHandler ClientDisconnected;

        public ServiceState State { get; private set; }

        /// <summary>
        /// The control whose thread the events are raised on; null raises them on the caller's.
        /// </summary>
        public Control VisualContainer { get; set; }

        /// <summary>
        /// The short name of the server: the Name of its ServiceDescription, else its type name.
        /// </summary>
        public string Brief
        {
            get
            {
                var description = (ServiceDescriptionAttribute)GetType().GetCustomAttributes(typeof(ServiceDescriptionAttribute), false).FirstOrDefault();
                return description != null ? description.Name : GetType().Name;
            }
        }

        /// <summary>
        /// The host the service runs in while it is on.
        /// </summary>
        public ServiceHost Host
        {
            get { return host; }
        }

        public virtual void Start()
        {
            host = new ServiceHost(serviceType);
            host.Open();
            State = ServiceState.On;
        }

        public virtual void Stop()
        {
            if (host != null)
            {
                if (host.State == CommunicationState.Faulted)
                    host.Abort();
                else
                    host.Close();
                host = null;
            }
            State = ServiceState.Off;
        }

        public virtual void Destroy()
        {
            Stop();
            Error = null;
            ClientConnected = null;
            ClientDisconnected = null;
        }

        /// <summary>
        /// Shows the settings of the service for editing.
        /// </summary>
        public DialogResult ShowConfigEditForm()
        {
            using (var form = new ConfigEditForm())
            {
                InitConfigEditForm(form);
                return form.ShowDialog(VisualContainer);
            }
        }

        protected virtual void InitConfigEditForm(ConfigEditForm configForm)
        {
            configForm.Settings = ServiceConfigurator.Settings;
        }

        protected void OnError(object sender, ServiceErrorEventArgs args)
        {
            Raise(Error, sender, args);
        }

        protected void OnClientConnected(object sender, ConnectionEventArgs args)
        {
            Raise(ClientConnected, sender, args);
        }

        protected void OnClientDisconnected(object sender, ConnectionEventArgs args)
        {
            Raise(ClientDisconnected, sender, args);
        }

        private void Raise(Delegate handler, object sender, EventArgs args)
        {
            if (handler == null)
                return;

            if (VisualContainer != null && VisualContainer.InvokeRequired)
                VisualContainer.Invoke(handler, new object[] { sender, args });
            else
                handler.DynamicInvoke(sender, args);
        }
    }
}
