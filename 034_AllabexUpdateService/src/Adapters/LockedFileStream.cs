using System;
using System.IO;

namespace Allabex.UpdateService.Adapters
{
	/// <summary>
	/// Заблокированный для чтения файл.
	/// </summary>
	public sealed class LockedFileStream : IDisposable
	{
		/// <summary>
		/// File.OpenRead shares only read access. While the stream is open, other handles cannot
		/// write or delete the file, and that is what holds the lock.
		/// </summary>
		private FileStream stream;
		private DateTime lockTime;
		/// <summary>
		/// Callers maintain the lock count; this class never changes it.
		/// </summary>
		private int count;

		public LockedFileStream(string filePath)
		{
			Stream = File.OpenRead(filePath);
			// Local time, set only after the open succeeds. If OpenRead throws, no object exists.
			LockTime = DateTime.Now;
		}

		public string FilePath { get { return Stream.Name; } }
#region Properties

		/// <summary>
		/// Возвращает поток файла.
		/// </summary>
		public FileStream Stream { get => stream; private set => stream = value; }

		/// <summary>
		/// Возвращает время наложения блокировки.
		/// </summary>
		public DateTime LockTime { get => lockTime; private set => lockTime = value; }

		/// <summary>
		/// Возвращает количество блокировок данного файла.
		/// </summary>
		public int Count { get => count; set => count = value; }

#endregion

		#region Methods

		/// <summary>
		/// Возвращает строку ключа хранилища.
		/// </summary>
		/// <returns>Строка ключа хранилища.</returns>
		public string GetKey()
		{
			// The key must stay equal to FilePath, because the same path gives the same storage
			// entry.
			return this.FilePath;
		}

		public override string ToString()
		{
			return string.Format("{0}", FilePath);
		}

		// Объект можно и нужно удалить, освобождая связанные с ним ресурсы.
		/// <summary>
		/// Освобождает ресурсы
		/// действиями внутри метода <see cref="Dispose(bool)"/>.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			// Отменяет вызов деструктора сборщиком мусора.
			GC.SuppressFinalize(this);
		}

		private bool disposed = false;

		/// <summary>
		/// Освобождает управляемые и неуправляемые ресурсы объекта.
		/// </summary>
		/// <param name="disposing">
		/// Если <c>true</c>, то освобождает как управляемые и неуправляемые ресурсы,
		/// если <c>false</c> - только неуправляемые.
		/// </param>
		private void Dispose(bool disposing)
		{
			// This unlocked check is a fast path. It is repeated under the lock so that two
			// threads cannot both dispose the stream.
			if (this.disposed)
				return;
			lock (this)
			{
				if (this.disposed)
					return;
				// When called from the finalizer, disposing is false. The FileStream is then left
				// alone because it may already have been finalized.
				if (disposing)
				{
					//// Освобождение управляемых ресурсов:
					if (this.Stream != null)
						this.Stream.Dispose();
				}
				// Указание на то, что освобождение ресурсов проведено,
				// а повторная попытка не нужна.
				this.disposed = true;
			}
		}

		/// <summary>
		/// Деструктор, гарантирующий освобождение неуправляемых ресурсов сборщиком мусора.
		/// </summary>
		~LockedFileStream()
		{
			// Runs only if Dispose was never called, because Dispose suppresses finalization.
			this.Dispose(false);
		}

#endregion
	}
}
