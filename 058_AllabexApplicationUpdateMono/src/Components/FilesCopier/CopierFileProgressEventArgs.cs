using System;
using System.IO;

namespace Allabex.ApplicationUpdate.Mono.Components.FilesCopier
{
	/// <summary>
	/// Содержит данные, о событии, возникающим в то момент, когда процесс копирования файла
	/// прогрессирует
	/// </summary>
	[Serializable()]
	public class CopierFileProgressEventArgs : EventArgs
	{
		/// <summary>
		/// Leaves all fields at defaults, so FileSize is 0 and Percent reports 0 until the values
		/// are set.
		/// </summary>
		protected internal CopierFileProgressEventArgs()
		{
		}

		/// <summary>
		/// Создание объекта
		/// </summary>
		/// <param name="srcFileName">Имя исходного файла</param>
		/// <param name="destFileName">Имя конечного файла</param>
		/// <param name="fileSize">Размер файла</param>
		/// <param name="bufferReadedBytes">Кол-во байт, прочитанных из файла за один цикл копирования</param>
		/// <param name="currentCopiedSize">Текущий скопированные размер</param>
		public CopierFileProgressEventArgs(string srcFileName, string destFileName,
			long fileSize, int bufferReadedBytes, long currentCopiedSize)
		{
			SourceFileName = srcFileName;
			DestinationFileName = destFileName;
			FileSize = fileSize;
			// This is the number of bytes read in the last cycle only. CurrentCopiedSize carries
			// the running total for the file.
			BufferReadedBytes = bufferReadedBytes;
			CurrentCopiedSize = currentCopiedSize;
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

		private int m_BufferReadedBytes;
		/// <summary>
		/// Кол-во байт, прочитанных из файла за один цикл копирования
		/// </summary>
		public int BufferReadedBytes
		{
			get { return m_BufferReadedBytes; }
			internal set { m_BufferReadedBytes = value; }
		}

		private long m_CurrentCopiedSize;
		/// <summary>
		/// Текущий скопированные размер
		/// </summary>
		public long CurrentCopiedSize
		{
			get { return m_CurrentCopiedSize; }
			internal set { m_CurrentCopiedSize = value; }
		}

		/// <summary>
		/// Процентное соотношение выполнения копирования
		/// </summary>
		public float Percent
		{
			get
			{
				// A zero or negative size returns 0 instead of dividing by zero. Both operands are
				// cast to float first so the division is not done on whole numbers. For example,
				// 512 of 2048 bytes gives 25.
				if (FileSize > 0)
					return (float)CurrentCopiedSize / (float)FileSize * 100.0f;
				return 0f;
			}
		}

		private bool m_Cancel;
		/// <summary>
		/// Прервать выполнение копирования
		/// </summary>
		public bool Cancel
		{
			get { return m_Cancel; }
			// The setter is public, unlike the others, so an event handler can set it to ask for
			// the copy to stop.
			set { m_Cancel = value; }
		}


		/// <summary>
		/// Возвращает строку с описанием объекта
		/// </summary>
		/// <returns>Возвражает строку с описанием объекта</returns>
		public override string ToString()
		{
			// Shows only the source file name without its folder. A null SourceFileName prints
			// empty quotes.
			return String.Format("\"{0}\"."
			                     , Path.GetFileName(SourceFileName));
		}
	}
}
