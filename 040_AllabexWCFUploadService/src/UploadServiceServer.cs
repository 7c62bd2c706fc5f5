using System;

using Allabex.WCF.Services;
using Allabex.WCF.Common;
using Allabex.WCF.Common.Configuration;
using Allabex.WCF.Common.MultiThreading;
using Allabex.WCF.UploadService.Common;
using Allabex.WCF.UploadService.Configuration;

namespace Allabex.WCF.UploadService
{
	/// <summary>
	/// Представляет службу загрузки документов.
	/// </summary>
	[ServiceDescription(Name = "Allabex UploadService", DisplayName = "Сервис загрузки", Description = "Сервис загрузки документов")]
	public class UploadServiceServer : BaseServiceServer, IDisposable
	{
		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public UploadServiceServer()
			: base(typeof(UploadService))
		{
			// Settings are assigned before the static service events are wired, so the
			// configurator sees this service's settings from construction on.
			ServiceConfigurator.Settings = UploadServiceSettings.Current;
			// Handlers are attached to static events of UploadService, so each instance adds
			// another subscriber until it is disposed.
			UploadService.Error += OnError;
			UploadService.ClientConnected += OnClientConnected;
			UploadService.ClientDisconnected += OnClientDisconnected;
		}

		/// <summary>
		/// Звершает работу объекта <see cref="UploadServiceServer"/>.
		/// </summary>
		~UploadServiceServer()
		{
			// From the finalizer only the disposed flag is set; the service is not stopped,
			// because managed objects may already be collected.
			Dispose(false, false);
		}

		/// <summary>
		/// Инициализация формы редактирования настроек сервиса.
		/// </summary>
		/// <param name="configForm">Объект формы редактирования настроек сервиса.</param>
		protected override void InitConfigEditForm(ConfigEditForm configForm)
		{
			base.InitConfigEditForm(configForm);
			configForm.Text = "Настройки сервиса загрузки";
		}

		/// <summary>
		/// Выполняет запуск сервиса.
		/// </summary>
		public override void Start()
		{
			// Starting is ignored unless the state is Stopped, so a repeated call does nothing.
			if (State == ServiceState.Stopped)
			{
				try
				{
					// The upload service starts before the base host, so the host never runs over
					// a stopped upload service.
					UploadService.Start();
					base.Start();
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}
		}

		/// <summary>
		/// Выполняет остановку сервиса.
		/// </summary>
		public override void Stop()
		{
			// Stopping is ignored unless the state is Running.
			if (State == ServiceState.Running)
			{
				try
				{
					// The upload service stops before the base host, the reverse of the start
					// order.
					UploadService.Stop();
					base.Stop();
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}
		}

		/// <summary>
		/// Уничтожает сервис.
		/// </summary>
		public override void Destroy()
		{
			(this as IDisposable).Dispose();
		}

		/// <summary>
		/// Признак обработки ресурсов данного объекта.
		/// </summary>
		protected bool disposed = false;

		/// <summary>
		/// Освобождает используемые ресурсы.
		/// </summary>
		/// <param name="disposing">Признак освобождения множества ресурсов.</param>
		/// <param name="immediately">Признак безсоловного освобождения ресурсов.</param>
		protected virtual void Dispose(bool disposing, bool immediately)
		{
			// The lock makes concurrent Dispose calls run one at a time, so the flag check and the
			// stop happen once.
			lock (this)
			{
				if (disposed)
					return;
				if (disposing)
				{
					// Only a running service is stopped and destroyed; a stopped one is just
					// marked disposed.
					if (State == ServiceState.Running)
					{
						try
						{
							Stop();
							base.Destroy();
						}
						catch (Exception)
						{
							throw;
						}
					}
					UploadService.Error -= OnError;
					UploadService.ClientConnected -= OnClientConnected;
					UploadService.ClientDisconnected -= OnClientDisconnected;
				}
				// A failed stop is rethrown before the flag is set, so a later call can retry.
				disposed = true;
			}
		}

		/// <summary>
		/// Освобождает используемые ресурсы.
		/// </summary>
		void IDisposable.Dispose()
		{
			Dispose(true, false);
			// Managed cleanup is done, so the finalizer is skipped.
			GC.SuppressFinalize(this);
		}
	}
}
