using System;
using System.IO;

namespace Allabex.ApplicationUpdate.Mono.Components.FilesCopier
{
	/// <summary>
	/// Содержит информацию о событии, которое возникает перед началом выполнения копирования файла
	/// </summary>
	[Serializable()]
	public class BeforeFileStartedEventArgs : EventArgs
	{
		/// <summary>
		/// Leaves both names null and FileSize 0 until the internal setters fill them in.
		/// </summary>
		protected internal BeforeFileStartedEventArgs()
		{
		}

		/// <summary>
		/// Создание объекта
		/// </summary>
		/// <param name="srcFileName">Имя исходного файла</param>
		/// <param name="destFileName">Имя конечного файла</param>
		/// <param name="fileSize">Размер файла</param>
		public BeforeFileStartedEventArgs(string srcFileName, string destFileName, long fileSize)
		{
			// The names are stored as given, without checks. Only ToString reads them, and it uses
			// just the file name part of SourceFileName.
			SourceFileName = srcFileName;
			DestinationFileName = destFileName;
			FileSize = fileSize;
		}

		private string m_SourceFileName;
		/// <summary>
		/// Имя исходного файла
		/// </summary>
		public string SourceFileName
		{
			get { return m_SourceFileName; }
			internal set { m_SourceFileName = value; }
		}

		private string m_DestinationFileName;
		/// <summary>
		/// Имя конечного файла
		/// </summary>
		public string DestinationFileName
		{
			get { return m_DestinationFileName; }
			internal set { m_DestinationFileName = value; }
		}

		private long m_FileSize;
		/// <summary>
		/// Размер файла
		/// </summary>
		public long FileSize
		{
			get { return m_FileSize; }
			internal set { m_FileSize = value; }
		}

		/// <summary>
		/// Возвращает строку с описанием объекта
		/// </summary>
		/// <returns>Возвражает строку с описанием объекта</returns>
		public override string ToString()
		{
			// Only the source file name is shown, without its folder. If SourceFileName is null,
			// Path.GetFileName returns null and the text is just a pair of empty quotes and a dot.
			return String.Format("\"{0}\"."
			                     , Path.GetFileName(SourceFileName));
		}
	}
}
