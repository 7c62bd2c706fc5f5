using System;
using System.Collections.Generic;
using Allabex.WCF.Common;

namespace Allabex.ApplicationUpdate.Mono.Components.FilesCopier
{
	/// <summary>
	/// Контейнер, содержащий результат выполнение копирования
	/// </summary>
	[Serializable()]
	public class CopierResult
	{
		protected internal CopierResult()
		{
			// Starts every instance with an empty list so ErrorPaths is not null after any
			// constructor, and callers can add to it without a check.
			ErrorPaths = new List<FileSystemPathInfo>();
		}

		public CopierResult(CopierResultCode code)
			: this()
		{
			Code = code;
		}

		public CopierResult(CopierResultCode code, System.Exception error, List<FileSystemPathInfo> errorPaths)
			: this(code)
		{
			// The failed paths are copied into this result's own list, so later changes to the
			// caller's list do not show here. A null errorPaths makes AddRange throw.
			ErrorPaths.AddRange(errorPaths);
			Error = error;
		}

		private CopierResultCode m_Code;
		/// <summary>
		/// Код резулттатта выполнения
		/// </summary>
		public CopierResultCode Code
		{
			get { return m_Code; }
			protected internal set { m_Code = value; }
		}

		private System.Exception m_Error;
		/// <summary>
		/// Исключение, возникшее при ошибке выполнения
		/// </summary>
		public System.Exception Error
		{
			get { return m_Error; }
			protected internal set { m_Error = value; }
		}

		private List<FileSystemPathInfo> m_ErrorPaths;
		/// <summary>
		/// Процесс работы с каталогами и файла, который не удалось выполнить
		/// </summary>
		public List<FileSystemPathInfo> ErrorPaths
		{
			get { return m_ErrorPaths; }
			protected internal set { m_ErrorPaths = value; }
		}

		/// <summary>
		/// Получить строку - представление объекта
		/// </summary>
		/// <returns>Представление объекта в виде строки</returns>
		public override string ToString()
		{
			// With no exception, only the code is printed. With one, the message is added in
			// quotes, e.g. Code "Access denied".
			if (Error == null)
				return string.Format("{0}", Code);
			return string.Format("{0} \"{1}\"", Code, Error.Message);
		}
	}
}
