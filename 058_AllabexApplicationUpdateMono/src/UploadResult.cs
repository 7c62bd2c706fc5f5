using System;
using System.Collections.Generic;

namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Результат отработки сохранния обновлений
	/// </summary>
	[Serializable()]
	public class UploadResult
	{
		/// <summary>
		/// Код состояния
		/// </summary>
		private UploadResultCode m_uploadResultCode;
		/// <summary>
		/// Ошибка при обновлении
		/// </summary>
		private Exception m_error;

		/// <summary>
		/// Файлы обновления
		/// </summary>
		private List<String> m_files;

		/// <summary>
		/// Версия обновления
		/// </summary>
		private string m_version;

		/// <summary>
		/// Размер файлов обновления
		/// </summary>
		private long m_size;

		/// <summary>
		/// Конструктор класса UpdateResult
		/// </summary>
		public UploadResult()
		{
			// Files starts as an empty list, so callers can add to it right away without a null
			// check, unless a caller later assigns null.
			this.Files = new List<String>();
		}

		/// <summary>
		/// Код состояния
		/// </summary>
		public UploadResultCode Code
		{
			get { return m_uploadResultCode; }
			set { m_uploadResultCode = value; }
		}

		/// <summary>
		/// Ошибка при обновлении
		/// </summary>
		public Exception Error
		{
			get { return m_error; }
			set { m_error = value; }
		}

		/// <summary>
		/// Файлы обновления
		/// </summary>
		public List<String> Files
		{
			get { return m_files; }
			set { m_files = value; }
		}

		/// <summary>
		/// Размер файлов обновления
		/// </summary>
		public long Size
		{
			get { return m_size; }
			set { m_size = value; }
		}

		/// <summary>
		/// Версия обновления
		/// </summary>
		public string Version
		{
			get { return m_version; }
			set { m_version = value; }
		}

		/// <summary>
		/// Возвращает строку базового объекта
		/// </summary>
		/// <returns>Результат обновления</returns>
		public override String ToString()
		{
			// No override behaviour is added here; the result is the default object text, normally
			// the type name, and does not include the code or the error.
			return base.ToString();
		}
	}
}
